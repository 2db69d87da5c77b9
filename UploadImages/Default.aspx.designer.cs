namespace UploadImages
{
    public partial class _Default
    {
        /// <summary>
        /// form1 control.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        /// <summary>
        /// fileUploadControl control.
        /// </summary>
        protected global::System.Web.UI.WebControls.FileUpload fileUploadControl;

        /// <summary>
        /// UploadButton control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Button UploadButton;

        /// <summary>
        /// StatusLabel control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label StatusLabel;
    }
}
