// Stands in for platform types that the app names only in a `using static` and calls nothing of.

namespace Android
{
    public sealed partial class Resource { }
}

namespace Android.Provider
{
    public sealed class DocumentsContract { }
}

namespace Android.Gms.Maps.Model
{
    public sealed class GroundOverlayOptions { }
}

namespace Android.Gms.Common.Apis
{
    public abstract class GoogleApiClient { }
}

namespace Java.Util.Concurrent
{
    public sealed class Flow { }
}
