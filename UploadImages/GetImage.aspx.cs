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
        private MemoryStream ms = null;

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
                        System.Drawing.Image im2 = System.Drawing.Image.FromStream(imgstream);
                        if ((im2.PixelFormat & PixelFormat.Indexed) != 0)
                            using (System.Drawing.Image indexed = im2) im2 = new Bitmap(indexed);
                        Graphics gr = Graphics.FromImage(im2);
                        if (imWatermark.Height < im2.Height && imWatermark.Width < im2.Width)
                        {
                            gr.DrawImage(imWatermark, (im2.Width - imWatermark.Width) / 2, (im2.Height - imWatermark.Height) / 2);
                        }

                        Response.ContentType = "image/Jpeg";
                        im2.Save(Response.OutputStream, ImageFormat.Jpeg);
                        imgstream.Dispose();
                        imWatermark.Dispose();
                        im2.Dispose();
                        gr.Dispose();
                    }
                }
            }
        }// End of Page_Load()
	}// End of class GetImage
}
