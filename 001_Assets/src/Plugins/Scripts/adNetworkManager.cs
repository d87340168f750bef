using UnityEngine;

public class adNetworkManager : MonoBehaviour {
	public int adNetworkToUse=1;//1 or 2, gameManager switches it on every start
	public bannerIdleChecker bannerIdleCheckerScript;
	public int videoAdCallBack=0;//0 none, 1 reward, 2 not available, 3 not finished
	
	public void ToggleBanner(bool show){
		AdNetwork.ShowBanner(adNetworkToUse,show);
	}
	
	public bool CheckVideoAvailability(bool requestIfNone){
		if(AdNetwork.IsVideoAvailable(adNetworkToUse)){
			return true;
		}
		if(requestIfNone){//ask the network to get a video ready for next time
			AdNetwork.RequestVideo(adNetworkToUse);
		}
		return false;
	}
	
	public void PlayVideoAd(){
		videoAdCallBack=0;
		if(CheckVideoAvailability(false)){
			AdNetwork.PlayVideo(adNetworkToUse,VideoAdFinished);
		}
		else{
			videoAdCallBack=2;
		}
	}
	
	void VideoAdFinished(bool completed){
		if(completed){
			videoAdCallBack=1;
		}
		else{
			videoAdCallBack=3;
		}
	}
}
