/*
 * Each method passes its arguments to the inherited Invoke, which posts a document-literal,
 * wrapped SOAP request to Url and returns the reply's values as an object array. Element 0 holds
 * the method's result and the out parameters follow in declared order, so each wrapper casts them
 * by position. UpdateWorker sets Url from the server's domain name.
 */
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace EARevitUpdater
{
    /// <summary>
    /// SOAP client of the update server: the version check, the size and name of the newest
    /// package, and the package itself in base64 chunks from a byte offset.
    /// </summary>
    [WebServiceBinding(Name = "UpdateManagerSoap", Namespace = UpdateManager.NAMESPACE)]
    public class UpdateManager : SoapHttpClientProtocol
    {
        /// <summary>
        /// The SOAP actions and the request and response elements all use this namespace, so the
        /// server has to answer in it for the reply to be read.
        /// </summary>
        private const string NAMESPACE = "http://tempuri.org/";

        public enum umResult
        {
            Success,
            Error_Exception
        }

        [SoapDocumentMethod(NAMESPACE + "CheckVersion", RequestNamespace = NAMESPACE, ResponseNamespace = NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public umResult CheckVersion(string productVersion, string version, string installType, out bool updateAvailable)
        {
            object[] results = this.Invoke("CheckVersion", new object[] { productVersion, version, installType });
            updateAvailable = (bool)results[1];
            return (umResult)results[0];
        }

        [SoapDocumentMethod(NAMESPACE + "DownloadFileSizeWithLog", RequestNamespace = NAMESPACE, ResponseNamespace = NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public long DownloadFileSizeWithLog(string productVersion, string osBit, string installType, string[] infos, out string uploadedFullName, out string fileHeader)
        {
            // The package size is element 0 and becomes the return value; uploadedFullName is the
            // name that DownloadFile expects back.
            object[] results = this.Invoke("DownloadFileSizeWithLog", new object[] { productVersion, osBit, installType, infos });
            uploadedFullName = (string)results[1];
            fileHeader = (string)results[2];
            return (long)results[0];
        }

        [SoapDocumentMethod(NAMESPACE + "DownloadFile", RequestNamespace = NAMESPACE, ResponseNamespace = NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public umResult DownloadFile(string uploadedFullName, int lastByte, out string binFile, out string message)
        {
            // lastByte is the offset the requested chunk starts from; binFile comes back as a
            // string, not bytes, so it has to be decoded before it is written.
            object[] results = this.Invoke("DownloadFile", new object[] { uploadedFullName, lastByte });
            binFile = (string)results[1];
            message = (string)results[2];
            return (umResult)results[0];
        }

        /// <summary>
        /// Declared with new, so this method runs only when it is called through an UpdateManager
        /// reference; it forwards the call unchanged.
        /// </summary>
        public new void CancelAsync(object userState)
        {
            base.CancelAsync(userState);
        }
    }
}
