// Stand-in for the servers' real TLS certificates: a test CA, trusted in the current user's root
// store for the run of the process only, and a server certificate it issues. One CA serves the
// whole process, as .NET reads that store once per process.
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Stubs;

public sealed class TestCertificateAuthority
{
    private static readonly Lazy<TestCertificateAuthority> _instance = new(() => new TestCertificateAuthority(StandInServer.ServerName));

    private readonly X509Certificate2 _authority;

    public static TestCertificateAuthority Instance => _instance.Value;

    private TestCertificateAuthority(string serverName)
    {
        using var authorityKey = RSA.Create(2048);
        var authorityRequest = new CertificateRequest($"CN=Mobile Stand-in Test CA {Guid.NewGuid()}", authorityKey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        authorityRequest.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
        authorityRequest.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign | X509KeyUsageFlags.CrlSign, true));
        _authority = authorityRequest.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(7));

        using var serverKey = RSA.Create(2048);
        var serverRequest = new CertificateRequest("CN=" + serverName, serverKey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        var names = new SubjectAlternativeNameBuilder();
        names.AddDnsName(serverName);
        serverRequest.CertificateExtensions.Add(names.Build());
        serverRequest.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
        using var issued = serverRequest.Create(_authority, DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(6), RandomNumberGenerator.GetBytes(8));
        ServerCertificate = X509CertificateLoader.LoadPkcs12(issued.CopyWithPrivateKey(serverKey).Export(X509ContentType.Pkcs12), null);

        using var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
        store.Open(OpenFlags.ReadWrite);
        // Real server certificates chain to roots the machine already trusts; this stub's chain
        // validates only because its own CA is added here, and any process on this account also
        // trusts that CA until exit.
        store.Add(X509CertificateLoader.LoadCertificate(_authority.RawData));
        AppDomain.CurrentDomain.ProcessExit += (_, _) => RemoveFromRootStore();
    }

    public X509Certificate2 ServerCertificate { get; }

    private void RemoveFromRootStore()
    {
        using var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
        store.Open(OpenFlags.ReadWrite);
        store.Remove(X509CertificateLoader.LoadCertificate(_authority.RawData));
    }
}
