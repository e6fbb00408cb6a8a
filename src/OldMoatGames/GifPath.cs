/*
 * Names Unity's three standard application folders as GIF source locations.
 */
using UnityEngine;

namespace OldMoatGames
{
    public enum GifPath
    {
        StreamingAssetsPath,
        PersistentDataPath,
        TemporaryCachePath
    }
}
