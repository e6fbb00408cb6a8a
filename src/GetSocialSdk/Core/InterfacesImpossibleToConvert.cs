using UnityEngine;

namespace GetSocialSdk.Core
{
    /// <summary>
    /// Classes implementing this interface can be converted to native SDK classes via calling ".ToAjo()" method which is believed to convert subclass into native java object. <br/> Internally subclass will be converted to JSON object which then will be converted to native java object.
    /// </summary>
    public interface IConvertableToNative
    {
        /// <summary>
        /// Converts current object into <a href="https://docs.unity3d.com/ScriptReference/AndroidJavaObject.html">native Android (java) object</a>, that value could be processed by the SDK. <br/> NOTE: This method does no work in iOS.
        /// </summary>
        AndroidJavaObject ToAjo ();
    }

    /// <summary>
    /// Classes implementing this interface can be converted from native SDK classes via calling ".ParseFromAJO(javaObject)" method which is believed to convert java object (AJO) into this subclass.
    /// </summary>
    public interface IConvertableFromNative<out T>
    {
        /// <summary>
        /// Converts passed java object(AJO) into current subclass object.
        /// <param name="ajo">Instance of java object / internal java class.</param>
        /// </summary>
        T ParseFromAJO(AndroidJavaObject ajo);
    }
}
