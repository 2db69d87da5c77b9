/*
 * Receives one file that the uploader posts under the field "Filedata" and stores it as a new
 * images row. It answers with an HTML fragment for the gallery: a thumbnail linking to the full
 * GetImage view, a Delete link, and a script. The script applies the lightbox to gallery links and
 * sets the uploader's queue limit to the slots still free. It also wires the Delete link to post
 * the id to ImagesService.DeleteImage, whose returned script is appended to the page so it runs.
 * Any failure, including a request with no file, writes an empty response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Text;

namespace UploadImages
{
    /// <summary>
    /// Summary description for Upload
    /// </summary>
    [System.Web.Services.WebServiceBinding(ConformsTo = System.Web.Services.WsiProfiles.BasicProfile1_1)]
    [System.Web.Services.WebService(Namespace = "http://tempuri.org/")]
    public class Upload : System.Web.IHttpHandler
    {
        public void ProcessRequest(HttpContext context)
        {
            try
            {
                HttpPostedFile fileup = context.Request.Files["Filedata"];

                byte[] file = new Byte[fileup.ContentLength];
                fileup.InputStream.Read(file, 0, fileup.ContentLength);

                ImagesDbEntities2 imagesContext = new ImagesDbEntities2();
                images img = new images();
                img.name = fileup.FileName;

                // Read the uploaded file from the Stream.
                img.data = file;
                // Set the FileType property of the image.
                img.type = fileup.ContentType;
                // Add the object of entiities
                imagesContext.AddToimages(img);
                // Save Image into the database
                imagesContext.SaveChanges();

                // This uses the same slot rule as DeleteImage: 5 minus the row count, which now
                // includes this upload, floored at 0, so the fifth image leaves 0.
                int maxItems = 5;

                IEnumerable<images> items
                    = from i in imagesContext.images
                      select i;

                if (items != null && items.Count() != 0)
                {
                    maxItems = 5 - items.Count();
                    if (maxItems < 0) maxItems = 0;
                }
                else
                    maxItems = 5;

                // img.id is read only after SaveChanges, so the element ids, the links and the
                // delete payload all use the key as saved.
                string deleteID = "deleteImage" + img.id;

                StringBuilder sb = new StringBuilder();
                sb.Append("<script>");
                sb.Append("$(\"a[class=gallery]\").lightBox();");
                sb.Append("$('#fileInput').uploadifySettings('queueSizeLimit'," + maxItems.ToString() + ");");
                sb.Append("$(\"#" + deleteID + "\").click(function(){ ");
                sb.Append("if(confirm(\"Are you sure you want to delete the image?\")) { ");
                sb.Append("$.ajax({");
                sb.Append("type: \"POST\",");
                sb.Append("url: \"ImagesService.asmx/DeleteImage\",");
                sb.Append("data: \"{id: " + img.id + "}\",");
                sb.Append("contentType: \"application/json; charset=utf-8\",");
                sb.Append("dataType: \"json\",");
                sb.Append("success: function(msg) {");
                // DeleteImage returns an empty string on failure, so nothing is appended then;
                // otherwise its script fragment runs once it is appended.
                sb.Append("if(msg.d != \"\") { $(\"#uploaded_photos\").append(msg.d); }");
                sb.Append("}});");
                sb.Append(" } ");
                sb.Append(" })");
                sb.Append("</script>");

                string result = "<div id=\"divImage" + img.id + "\" style=\"float:left; padding: 5px; text-aling: center;\"><a class=\"gallery\" href=\"GetImage.aspx?id=" + img.id + "\"><img src=\"GetImage.aspx?size=t&id=" + img.id + "\"></a><br /><a id=\"" + deleteID + "\" href=\"#\" title=\"Delete\">Delete</a></div>" + sb;

                context.Response.Write(result);
            }
            catch (Exception)
            {
                context.Response.Write("");
            }

        }

        /// <summary>
        /// Returning false makes ASP.NET create a new handler instance for each request instead of
        /// reusing one.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
