/*
 * Checks an RSA-SHA256 signature with PKCS#1 v1.5 padding against the public key of a PEM
 * certificate shipped beside the application, and reports any failure through a message instead of
 * an exception.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace RalmeMex.Models.Service;

/// 用内置 PEM 证书的公钥验证服务端 RSA-SHA256 签名。
internal static class ServerSignature
{
    private static string CertPath => Path.Combine(AppContext.BaseDirectory, "Assets", "cert", "kunlun-server.pem");

    /// <summary>
    /// Returns true only when the signature verifies. Every failure path, including exceptions from
    /// loading or verifying, returns false with error set. The certificate is read from disk on
    /// every call.
    /// </summary>
    public static bool Verify(byte[] data, byte[] signature, out string error)
    {
        error = string.Empty;
        try
        {
            if (!File.Exists(CertPath))
            {
                error = "内置服务器证书缺失";
                return false;
            }

            using var cert = X509CertificateLoader.LoadCertificate(File.ReadAllBytes(CertPath));
            using var rsa = cert.GetRSAPublicKey();
            if (rsa == null)
            {
                error = "内置证书不含 RSA 公钥";
                return false;
            }

            return rsa.VerifyData(data, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
                ? true
                : Fail("RSA-SHA256 验签未通过", ref error);

            // Local helper that lets the ternary set the message and yield false in a single
            // expression.
            bool Fail(string message, ref string err)
            {
                err = message;
                return false;
            }
        }
        catch (Exception ex)
        {
            error = ex.Message;
            return false;
        }
    }
}
