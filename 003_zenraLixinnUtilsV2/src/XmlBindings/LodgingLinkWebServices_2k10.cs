using System;
using System.Web;
using System.Xml;
using System.Net;
using System.Threading;
using System.Web.UI;
using System.Web.Services;
using System.Collections;
using System.ComponentModel;
using System.Web.Services.Protocols;

namespace XmlBindings
{
    public class XmlReaderBinder {
        public static void BindDropDown(System.Web.UI.WebControls.DropDownList dd, string elementName, string nodeNameValue, string nodeNameText, string xmlPath) {
            HttpContext context = HttpContext.Current;
            XmlTextReader objReader = null;

            ArrayList lstItems = new ArrayList();

            string strValue = string.Empty;
            string strName = string.Empty;
            bool start = false;

            try {
                objReader = new XmlTextReader(xmlPath);
                objReader.XmlResolver = null;
                object otElement = objReader.NameTable.Add(elementName);
                object otValue = objReader.NameTable.Add(nodeNameValue);
                object otName = objReader.NameTable.Add(nodeNameText);

                while (objReader.Read()) {
                    if (objReader.NodeType == XmlNodeType.Element) {
                        if (objReader.Name.Equals(otElement)) {
                            start = true;
                            if (objReader.HasAttributes) {
                                if (objReader.MoveToAttribute(nodeNameValue)) {
                                    strValue = objReader.Value;
                                    objReader.MoveToElement();
                                }

                                if (objReader.MoveToAttribute(nodeNameText)) {
                                    strName = objReader.Value;
                                    objReader.MoveToElement();
                                }
                            }

                            if (strValue == "" || strName == "") {
                                strValue = strName = string.Empty;
                            }

                            if (strValue != string.Empty && strName != string.Empty) {
                                System.Web.UI.WebControls.ListItem objItem1 = new System.Web.UI.WebControls.ListItem(strName, strValue);
                                lstItems.Add(objItem1);

                                start = false;
                                strValue = strName = string.Empty;
                            }
                        } else if (start) {
                            if (objReader.Name.Equals(otValue)) {
                                strValue = objReader.ReadString();

                                if (strValue == "") {
                                    strValue = string.Empty;
                                }
                            }

                            if (objReader.Name.Equals(otName)) {
                                strName = objReader.ReadString();

                                if (strName == "") {
                                    strName = string.Empty;
                                }
                            }

                            if (strValue != string.Empty && strName != string.Empty) {
                                System.Web.UI.WebControls.ListItem objItem2 = new System.Web.UI.WebControls.ListItem(strName, strValue);
                                lstItems.Add(objItem2);
                                strValue = strName = string.Empty;
                            }
                        }
                    }

                    if (objReader.NodeType == XmlNodeType.EndElement || objReader.IsEmptyElement) {//empty element <id/>
                        if (objReader.Name.Equals(otElement)) {
                            start = false;
                        }
                    }
                }

                if (lstItems.Count > 0) {
                    foreach (System.Web.UI.WebControls.ListItem _item in lstItems) {
                        dd.Items.Add(_item);
                    }
                } else {
                    System.Web.UI.WebControls.ListItem objItem = new System.Web.UI.WebControls.ListItem("No Data Available", "");
                    dd.Items.Add(objItem);
                }

                lstItems.Clear();
            } catch (Exception ex) {
                context.Response.Write(ex.Message);
            } finally {
                if (objReader != null)
                    objReader.Close();
            }
        }

        /// <summary>
        /// Read entire XML Document From file
        /// </summary>
        public static System.Xml.XmlDocument getXMLDocFromFile(string fileName) {
            System.Xml.XmlDocument xDoc = new System.Xml.XmlDocument();
            xDoc.Load(fileName);
            return xDoc;
        }

        /// <summary>
        /// Find The Xml Node In The Entire Xml Node Tree 
        /// </summary>
        public static System.Xml.XmlNode getXMLNodeByName(string nodePath, string nodeName, string nodeValue, System.Xml.XmlDocument xDoc) {
            XmlNode returnNode = null;
            foreach (XmlNode node in xDoc.SelectNodes(nodePath)) {
                XmlNode attribute = node.Attributes == null ? null : node.Attributes.GetNamedItem(nodeName);
                if (attribute != null && nodeValue == attribute.Value) {
                    returnNode = node;
                    break;
                }
            }
            return returnNode;
        }

    }
}

#region LodgingLink Webservice
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Web.Services.WebServiceBindingAttribute(Name="LodgingLinkConnectorSoap", Namespace="http://tempuri.org/")]
public class LodgingLinkConnector : System.Web.Services.Protocols.SoapHttpClientProtocol {
    
    private System.Threading.SendOrPostCallback PlaceXmlinQueueOperationCompleted;
    
    private System.Threading.SendOrPostCallback KeyCreateOperationCompleted;

    public LodgingLinkConnector() {
        this.Url = "http://localhost/LodgingLinkConnector/LodgingLinkConnector.asmx";
    }

    public LodgingLinkConnector(string IPAddress) {
        this.Url = "http://" + IPAddress + "/LodgingLinkConnector/LodgingLinkConnector.asmx";
    }

    public event PlaceXmlinQueueCompletedEventHandler PlaceXmlinQueueCompleted;
    
    public event KeyCreateCompletedEventHandler KeyCreateCompleted;

    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/PlaceXmlinQueue", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public bool PlaceXmlinQueue(string tstMSg, string label) {
        object[] results = this.Invoke("PlaceXmlinQueue", new object[] {
                tstMSg,
                label});
        return ((bool)(results[0]));
    }
    
    public System.IAsyncResult BeginPlaceXmlinQueue(string tstMSg, string label, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("PlaceXmlinQueue", new object[] {
                    tstMSg,
                    label}, callback, asyncState);
    }
    
    public bool EndPlaceXmlinQueue(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((bool)(results[0]));
    }
    
    public void PlaceXmlinQueueAsync(string tstMSg, string label) {
        this.PlaceXmlinQueueAsync(tstMSg, label, null);
    }
    
    public void PlaceXmlinQueueAsync(string tstMSg, string label, object userState) {
        if ((this.PlaceXmlinQueueOperationCompleted == null)) {
            this.PlaceXmlinQueueOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPlaceXmlinQueueOperationCompleted);
        }
        this.InvokeAsync("PlaceXmlinQueue", new object[] {
                    tstMSg,
                    label}, this.PlaceXmlinQueueOperationCompleted, userState);
    }
    
    private void OnPlaceXmlinQueueOperationCompleted(object arg) {
        if ((this.PlaceXmlinQueueCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.PlaceXmlinQueueCompleted(this, new PlaceXmlinQueueCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/KeyCreate", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public string KeyCreate(string objMessage) {
        object[] results = this.Invoke("KeyCreate", new object[] {
                    objMessage});
        return ((string)(results[0]));
    }
    
    public System.IAsyncResult BeginKeyCreate(string objMessage, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("KeyCreate", new object[] {
                    objMessage}, callback, asyncState);
    }
    
    public string EndKeyCreate(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((string)(results[0]));
    }
    
    public void KeyCreateAsync(string objMessage) {
        this.KeyCreateAsync(objMessage, null);
    }
    
    public void KeyCreateAsync(string objMessage, object userState) {
        if ((this.KeyCreateOperationCompleted == null)) {
            this.KeyCreateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnKeyCreateOperationCompleted);
        }
        this.InvokeAsync("KeyCreate", new object[] {
                    objMessage}, this.KeyCreateOperationCompleted, userState);
    }
    
    private void OnKeyCreateOperationCompleted(object arg) {
        if ((this.KeyCreateCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.KeyCreateCompleted(this, new KeyCreateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }

    public new void CancelAsync(object userState) {
        base.CancelAsync(userState);
    }
}
#endregion
