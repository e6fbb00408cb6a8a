/*
 * Three build modes with explicit integer values 0, 1 and 2.
 */
namespace Ixberex
{
    public enum APP_MODE
    {
        DebugMode = 0, // debug模式

        TestMode = 1, // 测试模式(用正式录下发布，但是出debug包)

        ReleaseMode = 2, // 发布模式

    }
}
