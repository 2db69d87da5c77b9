/*
 * Serves one stored image by the numeric id in the query string. The row is loaded through
 * ImagesDbEntities2 and its bytes are decoded. A watermark from the Images folder is drawn in the
 * centre when it fits, and the result is streamed back as JPEG. A postback, a missing id or an
 * unknown id writes nothing.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Configuration;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace UploadImages
{
	public partial class GetImage : System.Web.UI.Page
	{
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                string imgID = Request.QueryString["id"];

                if (!String.IsNullOrEmpty(imgID))
                {
                    ImagesDbEntities2 ctx = new ImagesDbEntities2();
                    long imageID = Convert.ToInt64(imgID);

                    images foundImage = (from img in ctx.images
                                           where img.id == imageID
                                           select img).FirstOrDefault();

                    if (foundImage != null)
                    {
                        System.Drawing.Image imWatermark = System.Drawing.Image.FromFile(Server.MapPath("Images/fenrator_watermark.png"));
                        var imgstream = new MemoryStream(foundImage.data);
                        System.Drawing.Image image = System.Drawing.Image.FromStream(imgstream);
                        // GDI+ cannot create a Graphics over an indexed-palette image, so such
                        // images are first copied into a new Bitmap, and the using block disposes
                        // the decoded original.
                        if ((image.PixelFormat & PixelFormat.Indexed) != 0)
                            using (System.Drawing.Image indexed = image) image = new Bitmap(indexed);
                        Graphics gr = Graphics.FromImage(image);
                        // The watermark is drawn only when it is strictly smaller in both
                        // dimensions, and it is centred: on an 800x600 image a 200x100 mark is
                        // drawn at (300, 250).
                        if (imWatermark.Height < image.Height && imWatermark.Width < image.Width)
                        {
                            gr.DrawImage(imWatermark, (image.Width - imWatermark.Width) / 2, (image.Height - imWatermark.Height) / 2);
                        }

                        // The output is always JPEG, whatever type was stored at upload.
                        Response.ContentType = "image/Jpeg";
                        image.Save(Response.OutputStream, ImageFormat.Jpeg);
                        imgstream.Dispose();
                        imWatermark.Dispose();
                        image.Dispose();
                        gr.Dispose();
                    }
                }
            }
        }// End of Page_Load()
	}// End of class GetImage
}
