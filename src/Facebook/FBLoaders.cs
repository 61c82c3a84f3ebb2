/*
 * Loaders for two platforms: the Android one gets an AndroidFacebook component from the factory,
 * and the canvas one names the class to load remotely.
 */
using UnityEngine;

namespace Facebook
{
    public class AndroidFacebookLoader : FB.CompiledFacebookLoader
    {
        #region implemented abstract members of FacebookLoader
        protected override IFacebook fb
        {
            get
            {
                return FBComponentFactory.GetComponent<AndroidFacebook>();
            }
        }
        #endregion
    }


    public class CanvasFacebookLoader : FB.RemoteFacebookLoader
    {
        protected override string className
        {
            get
            {
                return "CanvasFacebook";
            }
        }

    }

}
