using System.Collections.Generic;

namespace Mobile.Infrastructure.Conversion
{
    /// <summary>
    /// Receives the install parameters Branch gives the app, on the UI thread.
    /// </summary>
    public interface IBranchParametersListener
    {
        void OnBranchParametersReceived(IDictionary<string, object> data);
    }

    /// <summary>
    /// Receives the parameters of the Firebase dynamic link the app was installed from.
    /// </summary>
    public interface IFirebaseDynamicLinkParametersListener
    {
        void OnFirebaseDynamicLinkParametersReceived(IDictionary<string, string> data);
    }
}
