/*
 * Callback interfaces that an ad or permission client implements to hear about banner events,
 * rewarded video events, and the results of permission requests, each result arriving as an int.
 */
using UnityEngine;
namespace AppodealAds.Unity.Common {
	public interface IBannerAdListener {
		void onBannerLoaded();
		void onBannerFailedToLoad();
		void onBannerShown();
		void onBannerClicked();
		
	}
	/// <summary>
	/// Rewarded video callbacks, the ones Reclam answers.
	/// </summary>
	public interface IRewardedVideoAdListener {
		void onRewardedVideoLoaded();
		void onRewardedVideoFailedToLoad();
		void onRewardedVideoShown();
		void onRewardedVideoFinished(int amount, string name);
		void onRewardedVideoClosed();
	}
	public interface IPermissionGrantedListener {
		void writeExternalStorageResponse (int result);
		void accessCoarseLocationResponse (int result);
		
	}
}
