namespace Briraria.LockAdaptor.Windows_Form {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class FormResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal FormResource() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Briraria.LockAdaptor.Windows_Form.FormResource", typeof(FormResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string Activation {
            get {
                return ResourceManager.GetString("Activation", resourceCulture);
            }
        }
        
        public static string ActivationTypeText {
            get {
                return ResourceManager.GetString("ActivationTypeText", resourceCulture);
            }
        }
        
        public static string AddressErrorStr {
            get {
                return ResourceManager.GetString("AddressErrorStr", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap backImg {
            get {
                object obj = ResourceManager.GetObject("backImg", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string CancelStr {
            get {
                return ResourceManager.GetString("CancelStr", resourceCulture);
            }
        }
        
        public static string ConstantPhoneErrorStr {
            get {
                return ResourceManager.GetString("ConstantPhoneErrorStr", resourceCulture);
            }
        }
        
        public static string DeviceSerialErrorStr {
            get {
                return ResourceManager.GetString("DeviceSerialErrorStr", resourceCulture);
            }
        }
        
        public static string EmailErrorStr {
            get {
                return ResourceManager.GetString("EmailErrorStr", resourceCulture);
            }
        }
        
        public static string EnterSerialStr {
            get {
                return ResourceManager.GetString("EnterSerialStr", resourceCulture);
            }
        }
        
        public static string FormCaptionActivation {
            get {
                return ResourceManager.GetString("FormCaptionActivation", resourceCulture);
            }
        }
        
        public static string FormCaptionUpdating {
            get {
                return ResourceManager.GetString("FormCaptionUpdating", resourceCulture);
            }
        }
        
        public static string lbl_NotifyFile {
            get {
                return ResourceManager.GetString("lbl_NotifyFile", resourceCulture);
            }
        }
        
        public static string lbl_NotifyNetwork {
            get {
                return ResourceManager.GetString("lbl_NotifyNetwork", resourceCulture);
            }
        }
        
        public static string lbl_NotifyPhone {
            get {
                return ResourceManager.GetString("lbl_NotifyPhone", resourceCulture);
            }
        }
        
        public static string lbl_NotifySms {
            get {
                return ResourceManager.GetString("lbl_NotifySms", resourceCulture);
            }
        }
        
        public static string lblState_Active {
            get {
                return ResourceManager.GetString("lblState_Active", resourceCulture);
            }
        }
        
        public static string lblState_ActiveButNeedUpdate {
            get {
                return ResourceManager.GetString("lblState_ActiveButNeedUpdate", resourceCulture);
            }
        }
        
        public static string lblState_Deactive {
            get {
                return ResourceManager.GetString("lblState_Deactive", resourceCulture);
            }
        }
        
        public static string lblState_Trial {
            get {
                return ResourceManager.GetString("lblState_Trial", resourceCulture);
            }
        }
        
        public static string MobileErrorStr {
            get {
                return ResourceManager.GetString("MobileErrorStr", resourceCulture);
            }
        }
        
        public static string Msg_DeactiveNotRegister {
            get {
                return ResourceManager.GetString("Msg_DeactiveNotRegister", resourceCulture);
            }
        }
        
        public static string Msg_IncorectFile {
            get {
                return ResourceManager.GetString("Msg_IncorectFile", resourceCulture);
            }
        }
        
        public static string Msg_InputFileName {
            get {
                return ResourceManager.GetString("Msg_InputFileName", resourceCulture);
            }
        }
        
        public static string Msg_InputProductId {
            get {
                return ResourceManager.GetString("Msg_InputProductId", resourceCulture);
            }
        }
        
        public static string Msg_UnableToConnect {
            get {
                return ResourceManager.GetString("Msg_UnableToConnect", resourceCulture);
            }
        }
        
        public static string MsgSaveComputerIdInFile {
            get {
                return ResourceManager.GetString("MsgSaveComputerIdInFile", resourceCulture);
            }
        }
        
        public static string OKStr {
            get {
                return ResourceManager.GetString("OKStr", resourceCulture);
            }
        }
        
        public static string OperationState_ActivationOperationFeild {
            get {
                return ResourceManager.GetString("OperationState_ActivationOperationFeild", resourceCulture);
            }
        }
        
        public static string OperationState_AmaniIsActiveableOnceOnly {
            get {
                return ResourceManager.GetString("OperationState_AmaniIsActiveableOnceOnly", resourceCulture);
            }
        }
        
        public static string OperationState_InavlidAuthenticationInfo {
            get {
                return ResourceManager.GetString("OperationState_InavlidAuthenticationInfo", resourceCulture);
            }
        }
        
        public static string OperationState_LicenseNotRegister {
            get {
                return ResourceManager.GetString("OperationState_LicenseNotRegister", resourceCulture);
            }
        }
        
        public static string OperationState_LicenseNotRegisterOrLicenseWasActived {
            get {
                return ResourceManager.GetString("OperationState_LicenseNotRegisterOrLicenseWasActived", resourceCulture);
            }
        }
        
        public static string OperationState_RequestFailed {
            get {
                return ResourceManager.GetString("OperationState_RequestFailed", resourceCulture);
            }
        }
        
        public static string OperationState_Successed {
            get {
                return ResourceManager.GetString("OperationState_Successed", resourceCulture);
            }
        }
        
        public static string RelationErrorStr {
            get {
                return ResourceManager.GetString("RelationErrorStr", resourceCulture);
            }
        }
        
        public static string SerialIsRepetitious {
            get {
                return ResourceManager.GetString("SerialIsRepetitious", resourceCulture);
            }
        }
        
        public static string SerialNotExistsinBrirariaClock {
            get {
                return ResourceManager.GetString("SerialNotExistsinBrirariaClock", resourceCulture);
            }
        }
        
        public static string State_ActiveAndNeedUpdate {
            get {
                return ResourceManager.GetString("State_ActiveAndNeedUpdate", resourceCulture);
            }
        }
        
        public static string SystemMessageStr {
            get {
                return ResourceManager.GetString("SystemMessageStr", resourceCulture);
            }
        }
        
        public static string TitleErrorStr {
            get {
                return ResourceManager.GetString("TitleErrorStr", resourceCulture);
            }
        }
        
        public static string txt_DeactiveNetText {
            get {
                return ResourceManager.GetString("txt_DeactiveNetText", resourceCulture);
            }
        }
        
        public static string txt_DeactivePhoneText {
            get {
                return ResourceManager.GetString("txt_DeactivePhoneText", resourceCulture);
            }
        }
        
        public static string UnableConnectToServer {
            get {
                return ResourceManager.GetString("UnableConnectToServer", resourceCulture);
            }
        }
        
        public static string Updating {
            get {
                return ResourceManager.GetString("Updating", resourceCulture);
            }
        }
        
        public static string UpdatingTypeText {
            get {
                return ResourceManager.GetString("UpdatingTypeText", resourceCulture);
            }
        }
        
        public static string WinPaySellerName {
            get {
                return ResourceManager.GetString("WinPaySellerName", resourceCulture);
            }
        }
    }
}
