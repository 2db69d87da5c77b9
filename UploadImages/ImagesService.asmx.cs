/*
 * Deletes a stored image when page script asks, and answers with a script fragment that the caller
 * appends to the page. The script sets the uploader's queue limit to the slots now free and fades
 * out the deleted image's block. The limit is counted after the delete, so it matches the rows
 * left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Web.Services;
using System.Web.Configuration;

namespace UploadImages
{
    /// <summary>
    /// Summary description for ImagesService
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class ImagesService : System.Web.Services.WebService
    {
        /// <summary>
        /// Any parse, lookup or save failure returns an empty string, which the upload markup's
        /// success handler skips instead of appending.
        /// </summary>
        [WebMethod]
        public string DeleteImage(string id)
        {
            string result = "";

            try
            {
                long imageID = long.Parse(id);

                ImagesDbEntities2 imagesContext = new ImagesDbEntities2();

                images img = (from images in imagesContext.images
                                where images.id == imageID
                                select images).FirstOrDefault();
                // An id with no row skips the delete but still returns the script, so the block
                // still fades out.
                if (img != null)
                {
                    imagesContext.DeleteObject(img);
                    imagesContext.SaveChanges();
                }

                int maxItems = 5;

                IEnumerable<images> items
                    = from i in imagesContext.images
                      select i;

                // Free slots are 5 minus the remaining count, floored at 0: 3 rows left gives 2, 7
                // gives 0, and an empty table gives 5.
                if (items != null && items.Count() != 0)
                {
                    maxItems = 5 - items.Count();
                    if (maxItems < 0) maxItems = 0;
                }
                else
                    maxItems = 5;

                StringBuilder sb = new StringBuilder();
                sb.Append("<script>");
                sb.Append("$('#fileInput').uploadifySettings('queueSizeLimit'," + maxItems.ToString() + ");");
                sb.Append("$(\"#divImage" + id + "\").fadeOut();");
                sb.Append("</script>");
                result = sb.ToString();
            }
            catch (Exception) 
            {
                result = "";
            }

            return result;
        }
    }
}
