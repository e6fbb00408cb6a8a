namespace Ixberex.Extension
{
    // Some scripts import this namespace; the framework's extension methods live in Ixberex
    // itself (UIAnimExtern, MonoBehaviourExtension), so it declares nothing.
}
