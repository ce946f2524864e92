/*
 * Read-only contract that describes the current device: OS version and major version, phone model,
 * platform, display size and diagonal, tablet flag, manufacturer and series, plus an
 * initialization flag.
 */
namespace Mobile.Infrastructure
{
    public interface IDeviceInfoService
    {
        bool IsInitialized { get; }
        string OsVersion { get; }
        string OsMajorVersion { get; }
        string PhoneModel { get; }
        string Platform { get; }
        double DisplayWidth { get; }
        double DisplayHeight { get; }
        bool IsTablet { get; }
        double DisplayDiagonalInches { get; }
        string DeviceManufacturer { get; }
        string SamsungSeries { get; }
    }
}
