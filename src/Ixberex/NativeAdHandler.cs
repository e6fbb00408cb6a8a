/*
 * Contracts for showing ads: IBannerHandler reports a banner's size in pixels. INativeAdHandler
 * exposes a native ad's text fields, icon and cover sprites and an AdState, starts loading through
 * LoadAd and ties impressions to a GameObject and its buttons. It also takes three callbacks
 * through Bind and UnBind, each receiving the handler so a listener can read its fields.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Ixberex;

namespace Ixberex
{
    /// <summary>
    /// 横幅广告处理接口
    /// </summary>
    public interface IBannerHandler
    {
        Vector2 GetBannerSizeInPixel();
    }

    public enum AdState
    {
        NONE,

        /// <summary>
        /// 正在加载
        /// </summary>
        Loading,

        /// <summary>
        /// 加载成功
        /// </summary>
        Loaded,

        /// <summary>
        /// 正在播放
        /// </summary>
        Showing,

        /// <summary>
        /// 播放失败
        /// </summary>
        Failed,
    }

    /// <summary>
    /// 原生广告处理接口
    /// </summary>
    public interface INativeAdHandler
    {
        //广告加载成功后，通过此接口可以直接获取到广告的内部数据
        string adTitle { get; }

        string socialContext { get; }    

        string callToAction { get; }

        Sprite iconSprite { get; }

        Sprite coverImage { get; }

        AdState adState { get; }

        void RegisterGameObjectForImpression(GameObject gb, Button[] buttons);

        void UnRegisterGameObjectForImpression();

        void LoadAd();

        void Bind(Action<INativeAdHandler> textLoadL, Action<INativeAdHandler> iconLoadL, Action<INativeAdHandler> coverImageL);

        void UnBind(Action<INativeAdHandler> textLoadL, Action<INativeAdHandler> iconLoadL, Action<INativeAdHandler> coverImageL);
    }
}
