/*
 * Creates the in-app purchase delegate on first access: the China Mobile payment delegate on
 * Android, a mockup elsewhere.
 */
using UnityEngine;

public class Iap {

	private static IapDelegate _delegate;
    
	public static IapDelegate Delegate
	{
        get
        {

            if (_delegate == null)
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    _delegate = new IapDelegateChinaMobliePayment();
                }
                else
                {
                    _delegate = new IapDelegateMockup();
                }
                // This runs only when the delegate is created, so later reads never subscribe its
                // events twice.
                _delegate.SubscribeEvents();
            }
            return _delegate;
		}
	}
}
