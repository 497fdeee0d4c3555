namespace BRIRARIA.Hardware.WinService.NavyWebservice
{
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName = "NavyWebservice.SomeServiceSoap")]
    public interface SomeServiceSoap
    {
        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/getlogin", ReplyAction = "*")]
        getloginResponse getlogin(getloginRequest request);
    }

    [System.ServiceModel.MessageContractAttribute(IsWrapped = false)]
    public class getloginRequest
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Name = "getlogin", Namespace = "http://tempuri.org/", Order = 0)]
        public getloginRequestBody Body;
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://tempuri.org/")]
    public class getloginRequestBody
    {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Order = 0)]
        public string userId;

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Order = 1)]
        public string deviceId;
    }

    [System.ServiceModel.MessageContractAttribute(IsWrapped = false)]
    public class getloginResponse
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Name = "getloginResponse", Namespace = "http://tempuri.org/", Order = 0)]
        public getloginResponseBody Body;
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://tempuri.org/")]
    public class getloginResponseBody
    {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Order = 0)]
        public string getloginResult;
    }
}
