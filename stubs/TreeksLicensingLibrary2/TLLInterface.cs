// Stand-in for the licensing library (TreeksLicensingLibrary2). It is not the real library and it
// always refuses: no key or file is ever accepted, MyLicense stays null and IsLicenseValid() is false.
namespace TreeksLicensingLibrary2
{
    /// <summary>A licence as the library describes it; the stand-in never makes one.</summary>
    public class License
    {
        private License()
        {
        }

        public bool IsDemo { get; private set; }
    }
}

namespace TreeksLicensingLibrary2.EasyIntegration
{
    public class TLLInterface
    {
        /// <param name="productResource">The product's licensing resource.</param>
        /// <param name="licenseKey">The key to check.</param>
        public TLLInterface(string productResource, string licenseKey)
        {
        }

        /// <summary>The validated licence; always null here.</summary>
        public License MyLicense => null;

        /// <summary>Checks the key; the stand-in accepts none.</summary>
        public bool IsLicenseValid()
        {
            return false;
        }
    }
}
