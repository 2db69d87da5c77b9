using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Configuration;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace UploadImages
{
    public partial class _Default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void UploadButton_Click(object sender, EventArgs e)
        {
            if (fileUploadControl.HasFile)
            {
                try
                {
                    ImagesDbEntities2 context = new ImagesDbEntities2();
                    // The whole file is held in memory and stored as one row; the type is whatever
                    // content type the browser sent with the file.
                    images img = new images();
                                        
                    // Set the FileName property of the image.  
                    img.name = fileUploadControl.FileName;
                    
                    // Read the uploaded file from the Stream.
                    img.data = fileUploadControl.FileBytes;
                    // Set the FileType property of the image.
                    img.type = this.fileUploadControl.PostedFile.ContentType;
                    // Add the object of entiities
                    context.AddToimages(img);
                    // Save Image into the database
                    context.SaveChanges();
                    
                    // Reached only after SaveChanges returns, so the black details appear only
                    // once the row is stored; any failure above goes to the red message instead.
                    StatusLabel.ForeColor = System.Drawing.Color.Black;
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    sb.Append("File Name: " + fileUploadControl.FileName + "<br />");
                    // ContentLength is the byte count of the posted file, so a 2 KB image shows as
                    // 2048 bytes.
                    sb.Append("File Size: " + fileUploadControl.PostedFile.ContentLength + " bytes <br />");
                    sb.Append("File Type: " + fileUploadControl.PostedFile.ContentType);
                    StatusLabel.Text = sb.ToString();
                    
                }// End of try
                catch (Exception ex)
                {
                    StatusLabel.ForeColor = System.Drawing.Color.Red;
                    StatusLabel.Text = "EXCEPTION: " + ex;
                }
            }
            else
            {
                StatusLabel.ForeColor = System.Drawing.Color.Red;
                StatusLabel.Text = "Please select a file to upload!";
            }
        }// End of UploadButton_Click()
    }// End of  class _Default
}// End of namespace UploadImages
