/*
 * Helpers over Windows file signing: the thumbprint of the certificate a signed executable carries,
 * which the ESP32 loader compares before trusting its flashing tool.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace XBEliteWPF.Utils.XBUtilModel
{
    public static class XBUtilsNative
    {
        /// <summary>
        /// Upper-case hex SHA-1 thumbprint of the Authenticode signer certificate of the file, or
        /// an empty string when the file is unsigned or can't be read.
        /// </summary>
        public static string GetCertThumbprint(string filePath)
        {
            try
            {
                // CreateFromSignedFile is the one framework call that reads the signer of a signed
                // file (X509CertificateLoader reads certificate files only); it works on Windows.
#pragma warning disable SYSLIB0057
                using var certificate = new X509Certificate2(X509Certificate.CreateFromSignedFile(filePath));
#pragma warning restore SYSLIB0057
                return certificate.Thumbprint ?? "";
            }
            catch (Exception ex)
            {
                Tracer.TraceException(ex);
                return "";
            }
        }
    }
}
