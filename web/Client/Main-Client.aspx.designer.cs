    public partial class Client_Main_Client {
        /// <summary>
        /// lab_UserTName 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段定义。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label lab_UserTName;
        
        /// <summary>
        /// lnbLoginOut 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段定义。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::System.Web.UI.WebControls.LinkButton lnbLoginOut;
        
        /// <summary>
        /// lblErrorMsg 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段定义。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label lblErrorMsg;
        
        /// <summary>
        /// lblNewMsg 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段定义。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label lblNewMsg;
        
        /// <summary>
        /// form1 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段定义。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
