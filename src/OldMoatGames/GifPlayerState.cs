/*
 * Lifecycle states of a GIF player, from preprocessing through playback, error and disabled.
 */
using UnityEngine;

namespace OldMoatGames
{
    public enum GifPlayerState
    {
        PreProcessing,
        Loading,
        Stopped,
        Playing,
        Error,
        Disabled
    }
}
