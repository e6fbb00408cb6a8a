using System.Collections.Concurrent;

namespace Java.Util.Concurrent
{
}
