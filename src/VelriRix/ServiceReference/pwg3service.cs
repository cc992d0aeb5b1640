namespace VelriRix.ServiceReference {
    using System.Data;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.18408")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="pwg3serviceSoap", Namespace="http://www.obnovel.to/")]
    public class pwg3service : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback getseedOperationCompleted;
        
        private System.Threading.SendOrPostCallback authOperationCompleted;
        
        private System.Threading.SendOrPostCallback getinfofilelengthOperationCompleted;
        
        private System.Threading.SendOrPostCallback getupdinfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback getfileOperationCompleted;
        
        private System.Threading.SendOrPostCallback generatelistOperationCompleted;
        
        private System.Threading.SendOrPostCallback getListOperationCompleted;
        
        private System.Threading.SendOrPostCallback get_ablOperationCompleted;
        
        private System.Threading.SendOrPostCallback get_licOperationCompleted;
        
        private System.Threading.SendOrPostCallback get_grpOperationCompleted;
        
        private System.Threading.SendOrPostCallback get_sn_listOperationCompleted;
        
        private System.Threading.SendOrPostCallback trasfer_creditOperationCompleted;
        
        private System.Threading.SendOrPostCallback assign_licOperationCompleted;
        
        private System.Threading.SendOrPostCallback generate_cfgOperationCompleted;
        
        private System.Threading.SendOrPostCallback generate_cfg_coderOperationCompleted;
        
        private System.Threading.SendOrPostCallback getcfginfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback getcfgOperationCompleted;
        
        private System.Threading.SendOrPostCallback remcfgOperationCompleted;
        
        private System.Threading.SendOrPostCallback get_cred_coderOperationCompleted;
        
        private System.Threading.SendOrPostCallback get_cred_proOperationCompleted;
        
        private System.Threading.SendOrPostCallback unlockOperationCompleted;
        
        private System.Threading.SendOrPostCallback erase_pwgOperationCompleted;
        
        private System.Threading.SendOrPostCallback pwg_statOperationCompleted;
        
        private System.Threading.SendOrPostCallback pwg_stat_dbdiffOperationCompleted;
        
        private System.Threading.SendOrPostCallback send_infoOperationCompleted;
        
        private System.Threading.SendOrPostCallback mem_templateOperationCompleted;

        private System.Threading.SendOrPostCallback getorilengthOperationCompleted;

        private System.Threading.SendOrPostCallback getorifileOperationCompleted;

        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public pwg3service() {
            this.Url = global::VelriRix.Properties.Settings.Default.VelriRix_ServiceReference_pwg3service;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public event getseedCompletedEventHandler getseedCompleted;
        
        /// <remarks/>
        public event authCompletedEventHandler authCompleted;
        
        /// <remarks/>
        public event getinfofilelengthCompletedEventHandler getinfofilelengthCompleted;
        
        /// <remarks/>
        public event getupdinfoCompletedEventHandler getupdinfoCompleted;
        
        /// <remarks/>
        public event getfileCompletedEventHandler getfileCompleted;
        
        /// <remarks/>
        public event generatelistCompletedEventHandler generatelistCompleted;
        
        /// <remarks/>
        public event getListCompletedEventHandler getListCompleted;
        
        /// <remarks/>
        public event get_ablCompletedEventHandler get_ablCompleted;
        
        /// <remarks/>
        public event get_licCompletedEventHandler get_licCompleted;
        
        /// <remarks/>
        public event get_grpCompletedEventHandler get_grpCompleted;
        
        /// <remarks/>
        public event get_sn_listCompletedEventHandler get_sn_listCompleted;
        
        /// <remarks/>
        public event trasfer_creditCompletedEventHandler trasfer_creditCompleted;
        
        /// <remarks/>
        public event assign_licCompletedEventHandler assign_licCompleted;
        
        /// <remarks/>
        public event generate_cfgCompletedEventHandler generate_cfgCompleted;
        
        /// <remarks/>
        public event generate_cfg_coderCompletedEventHandler generate_cfg_coderCompleted;
        
        /// <remarks/>
        public event getcfginfoCompletedEventHandler getcfginfoCompleted;
        
        /// <remarks/>
        public event getcfgCompletedEventHandler getcfgCompleted;
        
        /// <remarks/>
        public event remcfgCompletedEventHandler remcfgCompleted;
        
        /// <remarks/>
        public event get_cred_coderCompletedEventHandler get_cred_coderCompleted;
        
        /// <remarks/>
        public event get_cred_proCompletedEventHandler get_cred_proCompleted;
        
        /// <remarks/>
        public event unlockCompletedEventHandler unlockCompleted;
        
        /// <remarks/>
        public event erase_pwgCompletedEventHandler erase_pwgCompleted;
        
        /// <remarks/>
        public event pwg_statCompletedEventHandler pwg_statCompleted;
        
        /// <remarks/>
        public event pwg_stat_dbdiffCompletedEventHandler pwg_stat_dbdiffCompleted;
        
        /// <remarks/>
        public event send_infoCompletedEventHandler send_infoCompleted;
        
        /// <remarks/>
        public event mem_templateCompletedEventHandler mem_templateCompleted;

        /// <remarks/>
        public event getorilengthCompletedEventHandler getorilengthCompleted;

        /// <remarks/>
        public event getorifileCompletedEventHandler getorifileCompleted;

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.obnovel.to/getseed", RequestNamespace="http://www.obnovel.to/", ResponseNamespace="http://www.obnovel.to/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public long getseed() {
            object[] results = this.Invoke("getseed", new object[0]);
            return ((long)(results[0]));
        }
        
        /// <remarks/>
        public void getseedAsync() {
            this.getseedAsync(null);
        }
        
        /// <remarks/>
        public void getseedAsync(object userState) {
            if ((this.getseedOperationCompleted == null)) {
                this.getseedOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetseedOperationCompleted);
            }
            this.InvokeAsync("getseed", new object[0], this.getseedOperationCompleted, userState);
        }
        
        private void OngetseedOperationCompleted(object arg) {
            if ((this.getseedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getseedCompleted(this, new getseedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.obnovel.to/auth", RequestNamespace="http://www.obnovel.to/", ResponseNamespace="http://www.obnovel.to/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int auth(string id_sn, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] sign) {
            object[] results = this.Invoke("auth", new object[] {
                        id_sn,
                        sign});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void authAsync(string id_sn, byte[] sign) {
            this.authAsync(id_sn, sign, null);
        }
        
        /// <remarks/>
        public void authAsync(string id_sn, byte[] sign, object userState) {
            if ((this.authOperationCompleted == null)) {
                this.authOperationCompleted = new System.Threading.SendOrPostCallback(this.OnauthOperationCompleted);
            }
            this.InvokeAsync("auth", new object[] {
                        id_sn,
                        sign}, this.authOperationCompleted, userState);
        }
        
        private void OnauthOperationCompleted(object arg) {
            if ((this.authCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.authCompleted(this, new authCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.obnovel.to/getinfofilelength", RequestNamespace="http://www.obnovel.to/", ResponseNamespace="http://www.obnovel.to/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public long getinfofilelength(string id_sn, string cat_prd, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] sign) {
            object[] results = this.Invoke("getinfofilelength", new object[] {
                        id_sn,
                        cat_prd,
                        sign});
            return ((long)(results[0]));
        }
        
        /// <remarks/>
        public void getinfofilelengthAsync(string id_sn, string cat_prd, byte[] sign) {
            this.getinfofilelengthAsync(id_sn, cat_prd, sign, null);
        }
        
        /// <remarks/>
        public void getinfofilelengthAsync(string id_sn, string cat_prd, byte[] sign, object userState) {
            if ((this.getinfofilelengthOperationCompleted == null)) {
                this.getinfofilelengthOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetinfofilelengthOperationCompleted);
            }
            this.InvokeAsync("getinfofilelength", new object[] {
                        id_sn,
                        cat_prd,
                        sign}, this.getinfofilelengthOperationCompleted, userState);
        }
        
        private void OngetinfofilelengthOperationCompleted(object arg) {
            if ((this.getinfofilelengthCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getinfofilelengthCompleted(this, new getinfofilelengthCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.obnovel.to/getupdinfo", RequestNamespace="http://www.obnovel.to/", ResponseNamespace="http://www.obnovel.to/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] getupdinfo(string id_sn, string cat_prd, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] sign) {
            object[] results = this.Invoke("getupdinfo", new object[] {
                        id_sn,
                        cat_prd,
                        sign});
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        public void getupdinfoAsync(string id_sn, string cat_prd, byte[] sign) {
            this.getupdinfoAsync(id_sn, cat_prd, sign, null);
        }
        
        /// <remarks/>
        public void getupdinfoAsync(string id_sn, string cat_prd, byte[] sign, object userState) {
            if ((this.getupdinfoOperationCompleted == null)) {
                this.getupdinfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetupdinfoOperationCompleted);
            }
            this.InvokeAsync("getupdinfo", new object[] {
                        id_sn,
                        cat_prd,
                        sign}, this.getupdinfoOperationCompleted, userState);
        }
        
        private void OngetupdinfoOperationCompleted(object arg) {
            if ((this.getupdinfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getupdinfoCompleted(this, new getupdinfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.obnovel.to/getfile", RequestNamespace="http://www.obnovel.to/", ResponseNamespace="http://www.obnovel.to/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] getfile(string sezione, string nomefile, int lunghezzaSegmento, int offsetSegmento, ref string md5, int lunghezzafile, string id_sn, string cat_prd) {
            object[] results = this.Invoke("getfile", new object[] {
                        sezione,
                        nomefile,
                        lunghezzaSegmento,
                        offsetSegmento,
                        md5,
                        lunghezzafile,
                        id_sn,
                        cat_prd});
            md5 = ((string)(results[1]));
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        public void getfileAsync(string sezione, string nomefile, int lunghezzaSegmento, int offsetSegmento, string md5, int lunghezzafile, string id_sn, string cat_prd) {
            this.getfileAsync(sezione, nomefile, lunghezzaSegmento, offsetSegmento, md5, lunghezzafile, id_sn, cat_prd, null);
        }
        
        /// <remarks/>
        public void getfileAsync(string sezione, string nomefile, int lunghezzaSegmento, int offsetSegmento, string md5, int lunghezzafile, string id_sn, string cat_prd, object userState) {
            if ((this.getfileOperationCompleted == null)) {
                this.getfileOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetfileOperationCompleted);
            }
            this.InvokeAsync("getfile", new object[] {
                        sezione,
                        nomefile,
                        lunghezzaSegmento,
                        offsetSegmento,
                        md5,
                        lunghezzafile,
                        id_sn,
                        cat_prd}, this.getfileOperationCompleted, userState);
        }
        
        private void OngetfileOperationCompleted(object arg) {
            if ((this.getfileCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getfileCompleted(this, new getfileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.obnovel.to/generatelist", RequestNamespace="http://www.obnovel.to/", ResponseNamespace="http://www.obnovel.to/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public long generatelist(string data, string id_sn, string tipo, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] sign) {
            object[] results = this.Invoke("generatelist", new object[] {
                        data,
                        id_sn,
                        tipo,
                        sign});
            return ((long)(results[0]));
        }
        
        /// <remarks/>
        public void generatelistAsync(string data, string id_sn, string tipo, byte[] sign) {
            this.generatelistAsync(data, id_sn, tipo, sign, null);
        }
        
        /// <remarks/>
        public void generatelistAsync(string data, string id_sn, string tipo, byte[] sign, object userState) {
            if ((this.generatelistOperationCompleted == null)) {
                this.generatelistOperationCompleted = new System.Threading.SendOrPostCallback(this.OngeneratelistOperationCompleted);
            }
            this.InvokeAsync("generatelist", new object[] {
                        data,
                        id_sn,
                        tipo,
                        sign}, this.generatelistOperationCompleted, userState);
        }
        
        private void OngeneratelistOperationCompleted(object arg) {
            if ((this.generatelistCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.generatelistCompleted(this, new generatelistCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.obnovel.to/getList", RequestNamespace="http://www.obnovel.to/", ResponseNamespace="http://www.obnovel.to/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] getList(string id_sn, string lunghezzaSegmento, string offsetSegmento, string lunghezzaFile, string cancella) {
            object[] results = this.Invoke("getList", new object[] {
                        id_sn,
                        lunghezzaSegmento,
                        offsetSegmento,
                        lunghezzaFile,
                        cancella});
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        public void getListAsync(string id_sn, string lunghezzaSegmento, string offsetSegmento, string lunghezzaFile, string cancella) {
            this.getListAsync(id_sn, lunghezzaSegmento, offsetSegmento, lunghezzaFile, cancella, null);
        }
        
        /// <remarks/>
        public void getListAsync(string id_sn, string lunghezzaSegmento, string offsetSegmento, string lunghezzaFile, string cancella, object userState) {
            if ((this.getListOperationCompleted == null)) {
                this.getListOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetListOperationCompleted);
            }
            this.InvokeAsync("getList", new object[] {
                        id_sn,
                        lunghezzaSegmento,
                        offsetSegmento,
                        lunghezzaFile,
                        cancella}, this.getListOperationCompleted, userState);
        }
        
        private void OngetListOperationCompleted(object arg) {
            if ((this.getListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getListCompleted(this, new getListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.obnovel.to/get_abl", RequestNamespace="http://www.obnovel.to/", ResponseNamespace="http://www.obnovel.to/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int get_abl(string id_coder, string coder_id_sn, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] sign, ref System.Data.DataSet ds) {
            object[] results = this.Invoke("get_abl", new object[] {
                        id_coder,
                        coder_id_sn,
                        sign,
                        ds});
            ds = ((System.Data.DataSet)(results[1]));
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void get_ablAsync(string id_coder, string coder_id_sn, byte[] sign, System.Data.DataSet ds) {
            this.get_ablAsync(id_coder, coder_id_sn, sign, ds, null);
        }
        
        /// <remarks/>
        public void get_ablAsync(string id_coder, string coder_id_sn, byte[] sign, System.Data.DataSet ds, object userState) {
            if ((this.get_ablOperationCompleted == null)) {
                this.get_ablOperationCompleted = new System.Threading.SendOrPostCallback(this.Onget_ablOperationCompleted);
            }
            this.InvokeAsync("get_abl", new object[] {
                        id_coder,
                        coder_id_sn,
                        sign,
                        ds}, this.get_ablOperationCompleted, userState);
        }
        
        private void Onget_ablOperationCompleted(object arg) {
            if ((this.get_ablCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.get_ablCompleted(this, new get_ablCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.obnovel.to/get_lic", RequestNamespace="http://www.obnovel.to/", ResponseNamespace="http://www.obnovel.to/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int get_lic(string id_coder, string coder_id_sn, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] sign, ref System.Data.DataSet ds) {
            object[] results = this.Invoke("get_lic", new object[] {
                        id_coder,
                        coder_id_sn,
                        sign,
                        ds});
            ds = ((System.Data.DataSet)(results[1]));
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void get_licAsync(string id_coder, string coder_id_sn, byte[] sign, System.Data.DataSet ds) {
            this.get_licAsync(id_coder, coder_id_sn, sign, ds, null);
        }
        
        /// <remarks/>
        public void get_licAsync(string id_coder, string coder_id_sn, byte[] sign, System.Data.DataSet ds, object userState) {
            if ((this.get_licOperationCompleted == null)) {
                this.get_licOperationCompleted = new System.Threading.SendOrPostCallback(this.Onget_licOperationCompleted);
            }
            this.InvokeAsync("get_lic", new object[] {
                        id_coder,
                        coder_id_sn,
                        sign,
                        ds}, this.get_licOperationCompleted, userState);
        }
        
        private void Onget_licOperationCompleted(object arg) {
            if ((this.get_licCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.get_licCompleted(this, new get_licCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.obnovel.to/get_grp", RequestNamespace="http://www.obnovel.to/", ResponseNamespace="http://www.obnovel.to/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int get_grp(string id_coder, string coder_id_sn, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] sign, ref System.Data.DataSet ds) {
            object[] results = this.Invoke("get_grp", new object[] {
                        id_coder,
                        coder_id_sn,
                        sign,
                        ds});
            ds = ((System.Data.DataSet)(results[1]));
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void get_grpAsync(string id_coder, string coder_id_sn, byte[] sign, System.Data.DataSet ds) {
            this.get_grpAsync(id_coder, coder_id_sn, sign, ds, null);
        }
        
        /// <remarks/>
        public void get_grpAsync(string id_coder, string coder_id_sn, byte[] sign, System.Data.DataSet ds, object userState) {
            if ((this.get_grpOperationCompleted == null)) {
                this.get_grpOperationCompleted = new System.Threading.SendOrPostCallback(this.Onget_grpOperationCompleted);
            }
            this.InvokeAsync("get_grp", new object[] {
                        id_coder,
                        coder_id_sn,
                        sign,
                        ds}, this.get_grpOperationCompleted, userState);
        }
        
        private void Onget_grpOperationCompleted(object arg) {
            if ((this.get_grpCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.get_grpCompleted(this, new get_grpCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.obnovel.to/get_sn_list", RequestNamespace="http://www.obnovel.to/", ResponseNamespace="http://www.obnovel.to/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int get_sn_list(string id_coder, string coder_id_sn, string date, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] sign, ref System.Data.DataSet ds) {
            object[] results = this.Invoke("get_sn_list", new object[] {
                        id_coder,
                        coder_id_sn,
                        date,
                        sign,
                        ds});
            ds = ((System.Data.DataSet)(results[1]));
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void get_sn_listAsync(string id_coder, string coder_id_sn, string date, byte[] sign, System.Data.DataSet ds) {
            this.get_sn_listAsync(id_coder, coder_id_sn, date, sign, ds, null);
        }
        
        /// <remarks/>
        public void get_sn_listAsync(string id_coder, string coder_id_sn, string date, byte[] sign, System.Data.DataSet ds, object userState) {
            if ((this.get_sn_listOperationCompleted == null)) {
                this.get_sn_listOperationCompleted = new System.Threading.SendOrPostCallback(this.Onget_sn_listOperationCompleted);
            }
            this.InvokeAsync("get_sn_list", new object[] {
                        id_coder,
                        coder_id_sn,
                        date,
                        sign,
                        ds}, this.get_sn_listOperationCompleted, userState);
        }
        
        private void Onget_sn_listOperationCompleted(object arg) {
            if ((this.get_sn_listCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.get_sn_listCompleted(this, new get_sn_listCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.obnovel.to/trasfer_credit", RequestNamespace="http://www.obnovel.to/", ResponseNamespace="http://www.obnovel.to/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int trasfer_credit(string id_coder, string coder_id_sn, string id_sn, int transfer_credit, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] sign) {
            object[] results = this.Invoke("trasfer_credit", new object[] {
                        id_coder,
                        coder_id_sn,
                        id_sn,
                        transfer_credit,
                        sign});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void trasfer_creditAsync(string id_coder, string coder_id_sn, string id_sn, int transfer_credit, byte[] sign) {
            this.trasfer_creditAsync(id_coder, coder_id_sn, id_sn, transfer_credit, sign, null);
        }
        
        /// <remarks/>
        public void trasfer_creditAsync(string id_coder, string coder_id_sn, string id_sn, int transfer_credit, byte[] sign, object userState) {
            if ((this.trasfer_creditOperationCompleted == null)) {
                this.trasfer_creditOperationCompleted = new System.Threading.SendOrPostCallback(this.Ontrasfer_creditOperationCompleted);
            }
            this.InvokeAsync("trasfer_credit", new object[] {
                        id_coder,
                        coder_id_sn,
                        id_sn,
                        transfer_credit,
                        sign}, this.trasfer_creditOperationCompleted, userState);
        }
        
        private void Ontrasfer_creditOperationCompleted(object arg) {
            if ((this.trasfer_creditCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.trasfer_creditCompleted(this, new trasfer_creditCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.obnovel.to/assign_lic", RequestNamespace="http://www.obnovel.to/", ResponseNamespace="http://www.obnovel.to/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int assign_lic(string id_coder, string coder_id_sn, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] sign, string id_sn, string id_lic, string id_grp) {
            object[] results = this.Invoke("assign_lic", new object[] {
                        id_coder,
                        coder_id_sn,
                        sign,
                        id_sn,
                        id_lic,
                        id_grp});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void assign_licAsync(string id_coder, string coder_id_sn, byte[] sign, string id_sn, string id_lic, string id_grp) {
            this.assign_licAsync(id_coder, coder_id_sn, sign, id_sn, id_lic, id_grp, null);
        }
        
        /// <remarks/>
        public void assign_licAsync(string id_coder, string coder_id_sn, byte[] sign, string id_sn, string id_lic, string id_grp, object userState) {
            if ((this.assign_licOperationCompleted == null)) {
                this.assign_licOperationCompleted = new System.Threading.SendOrPostCallback(this.Onassign_licOperationCompleted);
            }
            this.InvokeAsync("assign_lic", new object[] {
                        id_coder,
                        coder_id_sn,
                        sign,
                        id_sn,
                        id_lic,
                        id_grp}, this.assign_licOperationCompleted, userState);
        }
        
        private void Onassign_licOperationCompleted(object arg) {
            if ((this.assign_licCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.assign_licCompleted(this, new assign_licCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.obnovel.to/generate_cfg", RequestNamespace="http://www.obnovel.to/", ResponseNamespace="http://www.obnovel.to/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int generate_cfg(string id_riv, string riv_id_sn, string id_sn, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] sign) {
            object[] results = this.Invoke("generate_cfg", new object[] {
                        id_riv,
                        riv_id_sn,
                        id_sn,
                        sign});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void generate_cfgAsync(string id_riv, string riv_id_sn, string id_sn, byte[] sign) {
            this.generate_cfgAsync(id_riv, riv_id_sn, id_sn, sign, null);
        }
        
        /// <remarks/>
        public void generate_cfgAsync(string id_riv, string riv_id_sn, string id_sn, byte[] sign, object userState) {
            if ((this.generate_cfgOperationCompleted == null)) {
                this.generate_cfgOperationCompleted = new System.Threading.SendOrPostCallback(this.Ongenerate_cfgOperationCompleted);
            }
            this.InvokeAsync("generate_cfg", new object[] {
                        id_riv,
                        riv_id_sn,
                        id_sn,
                        sign}, this.generate_cfgOperationCompleted, userState);
        }
        
        private void Ongenerate_cfgOperationCompleted(object arg) {
            if ((this.generate_cfgCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.generate_cfgCompleted(this, new generate_cfgCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.obnovel.to/generate_cfg_coder", RequestNamespace="http://www.obnovel.to/", ResponseNamespace="http://www.obnovel.to/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int generate_cfg_coder(string id_sn) {
            object[] results = this.Invoke("generate_cfg_coder", new object[] {
                        id_sn});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void generate_cfg_coderAsync(string id_sn) {
            this.generate_cfg_coderAsync(id_sn, null);
        }
        
        /// <remarks/>
        public void generate_cfg_coderAsync(string id_sn, object userState) {
            if ((this.generate_cfg_coderOperationCompleted == null)) {
                this.generate_cfg_coderOperationCompleted = new System.Threading.SendOrPostCallback(this.Ongenerate_cfg_coderOperationCompleted);
            }
            this.InvokeAsync("generate_cfg_coder", new object[] {
                        id_sn}, this.generate_cfg_coderOperationCompleted, userState);
        }
        
        private void Ongenerate_cfg_coderOperationCompleted(object arg) {
            if ((this.generate_cfg_coderCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.generate_cfg_coderCompleted(this, new generate_cfg_coderCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.obnovel.to/getcfginfo", RequestNamespace="http://www.obnovel.to/", ResponseNamespace="http://www.obnovel.to/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public long getcfginfo(string id_sn) {
            object[] results = this.Invoke("getcfginfo", new object[] {
                        id_sn});
            return ((long)(results[0]));
        }
        
        /// <remarks/>
        public void getcfginfoAsync(string id_sn) {
            this.getcfginfoAsync(id_sn, null);
        }
        
        /// <remarks/>
        public void getcfginfoAsync(string id_sn, object userState) {
            if ((this.getcfginfoOperationCompleted == null)) {
                this.getcfginfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetcfginfoOperationCompleted);
            }
            this.InvokeAsync("getcfginfo", new object[] {
                        id_sn}, this.getcfginfoOperationCompleted, userState);
        }
        
        private void OngetcfginfoOperationCompleted(object arg) {
            if ((this.getcfginfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getcfginfoCompleted(this, new getcfginfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.obnovel.to/getcfg", RequestNamespace="http://www.obnovel.to/", ResponseNamespace="http://www.obnovel.to/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] getcfg(string id_sn, int lunghezzasegmento, int offsetSegmento, int lunghezzaFile) {
            object[] results = this.Invoke("getcfg", new object[] {
                        id_sn,
                        lunghezzasegmento,
                        offsetSegmento,
                        lunghezzaFile});
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        public void getcfgAsync(string id_sn, int lunghezzasegmento, int offsetSegmento, int lunghezzaFile) {
            this.getcfgAsync(id_sn, lunghezzasegmento, offsetSegmento, lunghezzaFile, null);
        }
        
        /// <remarks/>
        public void getcfgAsync(string id_sn, int lunghezzasegmento, int offsetSegmento, int lunghezzaFile, object userState) {
            if ((this.getcfgOperationCompleted == null)) {
                this.getcfgOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetcfgOperationCompleted);
            }
            this.InvokeAsync("getcfg", new object[] {
                        id_sn,
                        lunghezzasegmento,
                        offsetSegmento,
                        lunghezzaFile}, this.getcfgOperationCompleted, userState);
        }
        
        private void OngetcfgOperationCompleted(object arg) {
            if ((this.getcfgCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getcfgCompleted(this, new getcfgCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.obnovel.to/remcfg", RequestNamespace="http://www.obnovel.to/", ResponseNamespace="http://www.obnovel.to/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int remcfg(string id_sn) {
            object[] results = this.Invoke("remcfg", new object[] {
                        id_sn});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void remcfgAsync(string id_sn) {
            this.remcfgAsync(id_sn, null);
        }
        
        /// <remarks/>
        public void remcfgAsync(string id_sn, object userState) {
            if ((this.remcfgOperationCompleted == null)) {
                this.remcfgOperationCompleted = new System.Threading.SendOrPostCallback(this.OnremcfgOperationCompleted);
            }
            this.InvokeAsync("remcfg", new object[] {
                        id_sn}, this.remcfgOperationCompleted, userState);
        }
        
        private void OnremcfgOperationCompleted(object arg) {
            if ((this.remcfgCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.remcfgCompleted(this, new remcfgCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.obnovel.to/get_cred_coder", RequestNamespace="http://www.obnovel.to/", ResponseNamespace="http://www.obnovel.to/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int get_cred_coder(string id_coder, string coder_id_sn, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] sign) {
            object[] results = this.Invoke("get_cred_coder", new object[] {
                        id_coder,
                        coder_id_sn,
                        sign});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void get_cred_coderAsync(string id_coder, string coder_id_sn, byte[] sign) {
            this.get_cred_coderAsync(id_coder, coder_id_sn, sign, null);
        }
        
        /// <remarks/>
        public void get_cred_coderAsync(string id_coder, string coder_id_sn, byte[] sign, object userState) {
            if ((this.get_cred_coderOperationCompleted == null)) {
                this.get_cred_coderOperationCompleted = new System.Threading.SendOrPostCallback(this.Onget_cred_coderOperationCompleted);
            }
            this.InvokeAsync("get_cred_coder", new object[] {
                        id_coder,
                        coder_id_sn,
                        sign}, this.get_cred_coderOperationCompleted, userState);
        }
        
        private void Onget_cred_coderOperationCompleted(object arg) {
            if ((this.get_cred_coderCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.get_cred_coderCompleted(this, new get_cred_coderCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.obnovel.to/get_cred_pro", RequestNamespace="http://www.obnovel.to/", ResponseNamespace="http://www.obnovel.to/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int get_cred_pro(string id_sn, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] sign) {
            object[] results = this.Invoke("get_cred_pro", new object[] {
                        id_sn,
                        sign});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void get_cred_proAsync(string id_sn, byte[] sign) {
            this.get_cred_proAsync(id_sn, sign, null);
        }
        
        /// <remarks/>
        public void get_cred_proAsync(string id_sn, byte[] sign, object userState) {
            if ((this.get_cred_proOperationCompleted == null)) {
                this.get_cred_proOperationCompleted = new System.Threading.SendOrPostCallback(this.Onget_cred_proOperationCompleted);
            }
            this.InvokeAsync("get_cred_pro", new object[] {
                        id_sn,
                        sign}, this.get_cred_proOperationCompleted, userState);
        }
        
        private void Onget_cred_proOperationCompleted(object arg) {
            if ((this.get_cred_proCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.get_cred_proCompleted(this, new get_cred_proCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.obnovel.to/unlock", RequestNamespace="http://www.obnovel.to/", ResponseNamespace="http://www.obnovel.to/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public uint unlock(string id_sn, uint seed, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] sign) {
            object[] results = this.Invoke("unlock", new object[] {
                        id_sn,
                        seed,
                        sign});
            return ((uint)(results[0]));
        }
        
        /// <remarks/>
        public void unlockAsync(string id_sn, uint seed, byte[] sign) {
            this.unlockAsync(id_sn, seed, sign, null);
        }
        
        /// <remarks/>
        public void unlockAsync(string id_sn, uint seed, byte[] sign, object userState) {
            if ((this.unlockOperationCompleted == null)) {
                this.unlockOperationCompleted = new System.Threading.SendOrPostCallback(this.OnunlockOperationCompleted);
            }
            this.InvokeAsync("unlock", new object[] {
                        id_sn,
                        seed,
                        sign}, this.unlockOperationCompleted, userState);
        }
        
        private void OnunlockOperationCompleted(object arg) {
            if ((this.unlockCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.unlockCompleted(this, new unlockCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.obnovel.to/erase_pwg", RequestNamespace="http://www.obnovel.to/", ResponseNamespace="http://www.obnovel.to/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int erase_pwg(string id_sn, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] inputdata, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] ref byte[] outputdata, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] sign) {
            object[] results = this.Invoke("erase_pwg", new object[] {
                        id_sn,
                        inputdata,
                        outputdata,
                        sign});
            outputdata = ((byte[])(results[1]));
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void erase_pwgAsync(string id_sn, byte[] inputdata, byte[] outputdata, byte[] sign) {
            this.erase_pwgAsync(id_sn, inputdata, outputdata, sign, null);
        }
        
        /// <remarks/>
        public void erase_pwgAsync(string id_sn, byte[] inputdata, byte[] outputdata, byte[] sign, object userState) {
            if ((this.erase_pwgOperationCompleted == null)) {
                this.erase_pwgOperationCompleted = new System.Threading.SendOrPostCallback(this.Onerase_pwgOperationCompleted);
            }
            this.InvokeAsync("erase_pwg", new object[] {
                        id_sn,
                        inputdata,
                        outputdata,
                        sign}, this.erase_pwgOperationCompleted, userState);
        }
        
        private void Onerase_pwgOperationCompleted(object arg) {
            if ((this.erase_pwgCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.erase_pwgCompleted(this, new erase_pwgCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.obnovel.to/pwg_stat", RequestNamespace="http://www.obnovel.to/", ResponseNamespace="http://www.obnovel.to/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int pwg_stat(string id_sn, string id_coder, string id_ecu, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] sign) {
            object[] results = this.Invoke("pwg_stat", new object[] {
                        id_sn,
                        id_coder,
                        id_ecu,
                        sign});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void pwg_statAsync(string id_sn, string id_coder, string id_ecu, byte[] sign) {
            this.pwg_statAsync(id_sn, id_coder, id_ecu, sign, null);
        }
        
        /// <remarks/>
        public void pwg_statAsync(string id_sn, string id_coder, string id_ecu, byte[] sign, object userState) {
            if ((this.pwg_statOperationCompleted == null)) {
                this.pwg_statOperationCompleted = new System.Threading.SendOrPostCallback(this.Onpwg_statOperationCompleted);
            }
            this.InvokeAsync("pwg_stat", new object[] {
                        id_sn,
                        id_coder,
                        id_ecu,
                        sign}, this.pwg_statOperationCompleted, userState);
        }
        
        private void Onpwg_statOperationCompleted(object arg) {
            if ((this.pwg_statCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.pwg_statCompleted(this, new pwg_statCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.obnovel.to/pwg_stat_dbdiff", RequestNamespace="http://www.obnovel.to/", ResponseNamespace="http://www.obnovel.to/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int pwg_stat_dbdiff(string id_sn, string id_coder, string dbdiff, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] sign) {
            object[] results = this.Invoke("pwg_stat_dbdiff", new object[] {
                        id_sn,
                        id_coder,
                        dbdiff,
                        sign});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void pwg_stat_dbdiffAsync(string id_sn, string id_coder, string dbdiff, byte[] sign) {
            this.pwg_stat_dbdiffAsync(id_sn, id_coder, dbdiff, sign, null);
        }
        
        /// <remarks/>
        public void pwg_stat_dbdiffAsync(string id_sn, string id_coder, string dbdiff, byte[] sign, object userState) {
            if ((this.pwg_stat_dbdiffOperationCompleted == null)) {
                this.pwg_stat_dbdiffOperationCompleted = new System.Threading.SendOrPostCallback(this.Onpwg_stat_dbdiffOperationCompleted);
            }
            this.InvokeAsync("pwg_stat_dbdiff", new object[] {
                        id_sn,
                        id_coder,
                        dbdiff,
                        sign}, this.pwg_stat_dbdiffOperationCompleted, userState);
        }
        
        private void Onpwg_stat_dbdiffOperationCompleted(object arg) {
            if ((this.pwg_stat_dbdiffCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.pwg_stat_dbdiffCompleted(this, new pwg_stat_dbdiffCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.obnovel.to/send_info", RequestNamespace="http://www.obnovel.to/", ResponseNamespace="http://www.obnovel.to/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int send_info(string id_sn, string sw, string fw, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] sign) {
            object[] results = this.Invoke("send_info", new object[] {
                        id_sn,
                        sw,
                        fw,
                        sign});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void send_infoAsync(string id_sn, string sw, string fw, byte[] sign) {
            this.send_infoAsync(id_sn, sw, fw, sign, null);
        }
        
        /// <remarks/>
        public void send_infoAsync(string id_sn, string sw, string fw, byte[] sign, object userState) {
            if ((this.send_infoOperationCompleted == null)) {
                this.send_infoOperationCompleted = new System.Threading.SendOrPostCallback(this.Onsend_infoOperationCompleted);
            }
            this.InvokeAsync("send_info", new object[] {
                        id_sn,
                        sw,
                        fw,
                        sign}, this.send_infoOperationCompleted, userState);
        }
        
        private void Onsend_infoOperationCompleted(object arg) {
            if ((this.send_infoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.send_infoCompleted(this, new send_infoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.obnovel.to/mem_template", RequestNamespace="http://www.obnovel.to/", ResponseNamespace="http://www.obnovel.to/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int mem_template(string id_sn, string template, string id_coder, string id_sn_coder, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] sign) {
            object[] results = this.Invoke("mem_template", new object[] {
                        id_sn,
                        template,
                        id_coder,
                        id_sn_coder,
                        sign});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void mem_templateAsync(string id_sn, string template, string id_coder, string id_sn_coder, byte[] sign) {
            this.mem_templateAsync(id_sn, template, id_coder, id_sn_coder, sign, null);
        }
        
        /// <remarks/>
        public void mem_templateAsync(string id_sn, string template, string id_coder, string id_sn_coder, byte[] sign, object userState) {
            if ((this.mem_templateOperationCompleted == null)) {
                this.mem_templateOperationCompleted = new System.Threading.SendOrPostCallback(this.Onmem_templateOperationCompleted);
            }
            this.InvokeAsync("mem_template", new object[] {
                        id_sn,
                        template,
                        id_coder,
                        id_sn_coder,
                        sign}, this.mem_templateOperationCompleted, userState);
        }
        
        private void Onmem_templateOperationCompleted(object arg) {
            if ((this.mem_templateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.mem_templateCompleted(this, new mem_templateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.obnovel.to/getorilength", RequestNamespace="http://www.obnovel.to/", ResponseNamespace="http://www.obnovel.to/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public long getorilength(string id_sn, string id_coder, string cod_calibr, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] sign) {
            object[] results = this.Invoke("getorilength", new object[] {
                        id_sn,
                        id_coder,
                        cod_calibr,
                        sign});
            return ((long)(results[0]));
        }
        
        /// <remarks/>
        public void getorilengthAsync(string id_sn, string id_coder, string cod_calibr, byte[] sign) {
            this.getorilengthAsync(id_sn, id_coder, cod_calibr, sign, null);
        }
        
        /// <remarks/>
        public void getorilengthAsync(string id_sn, string id_coder, string cod_calibr, byte[] sign, object userState) {
            if ((this.getorilengthOperationCompleted == null)) {
                this.getorilengthOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetorilengthOperationCompleted);
            }
            this.InvokeAsync("getorilength", new object[] {
                        id_sn,
                        id_coder,
                        cod_calibr,
                        sign}, this.getorilengthOperationCompleted, userState);
        }
        
        private void OngetorilengthOperationCompleted(object arg) {
            if ((this.getorilengthCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getorilengthCompleted(this, new getorilengthCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.obnovel.to/getorifile", RequestNamespace="http://www.obnovel.to/", ResponseNamespace="http://www.obnovel.to/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] getorifile(string cod_calibr, int lunghezzaSegmento, int offsetSegmento, ref string md5, int lunghezzafile, string id_sn, string id_coder) {
            object[] results = this.Invoke("getorifile", new object[] {
                        cod_calibr,
                        lunghezzaSegmento,
                        offsetSegmento,
                        md5,
                        lunghezzafile,
                        id_sn,
                        id_coder});
            md5 = ((string)(results[1]));
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        public void getorifileAsync(string cod_calibr, int lunghezzaSegmento, int offsetSegmento, string md5, int lunghezzafile, string id_sn, string id_coder) {
            this.getorifileAsync(cod_calibr, lunghezzaSegmento, offsetSegmento, md5, lunghezzafile, id_sn, id_coder, null);
        }
        
        /// <remarks/>
        public void getorifileAsync(string cod_calibr, int lunghezzaSegmento, int offsetSegmento, string md5, int lunghezzafile, string id_sn, string id_coder, object userState) {
            if ((this.getorifileOperationCompleted == null)) {
                this.getorifileOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetorifileOperationCompleted);
            }
            this.InvokeAsync("getorifile", new object[] {
                        cod_calibr,
                        lunghezzaSegmento,
                        offsetSegmento,
                        md5,
                        lunghezzafile,
                        id_sn,
                        id_coder}, this.getorifileOperationCompleted, userState);
        }
        
        private void OngetorifileOperationCompleted(object arg) {
            if ((this.getorifileCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getorifileCompleted(this, new getorifileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}
