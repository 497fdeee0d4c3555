namespace BRIRARIA.Hardware.WinService.NavyWebservice
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class SomeServiceSoapClient : System.ServiceModel.ClientBase<SomeServiceSoap>, SomeServiceSoap
    {
        public SomeServiceSoapClient()
        {
        }

        public SomeServiceSoapClient(string endpointConfigurationName) :
            base(endpointConfigurationName)
        {
        }

        public SomeServiceSoapClient(string endpointConfigurationName, string remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
        }
        
        public SomeServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
        }
        
        public SomeServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
            base(binding, remoteAddress)
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        NavyWebservice.getloginResponse NavyWebservice.SomeServiceSoap.getlogin(NavyWebservice.getloginRequest request)
        {
            return base.Channel.getlogin(request);
        }

        public string getlogin(string userId, string deviceId)
        {
            NavyWebservice.getloginRequest inValue = new NavyWebservice.getloginRequest();
            inValue.Body = new NavyWebservice.getloginRequestBody();
            inValue.Body.userId = userId;
            inValue.Body.deviceId = deviceId;
            NavyWebservice.getloginResponse retVal = ((NavyWebservice.SomeServiceSoap)(this)).getlogin(inValue);
            return retVal.Body.getloginResult;
        }
    }
}
