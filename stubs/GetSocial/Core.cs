// Stand-ins for GetSocial's core types (GetSocialSdk.Core) that the vendored SDK files name in
// their declarations. The game calls none of them, so they are types only.
namespace GetSocialSdk.Core
{
    public class InviteChannel
    {
    }

    public class InvitePackage
    {
    }

    public class GetSocialError
    {
    }

    public class Notification
    {
    }
}
