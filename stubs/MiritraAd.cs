// A plain stand-in for the ad service, which is not here: no video is ever ready unless a test sets
// videoReady, and a reward video plays nothing and gives its reward at once.
namespace miritra.doll
{
	public class MiritraAd
	{
		public static MiritraAd Instance = new MiritraAd();
		
		public bool videoReady;
		
		public bool isVideoReady()
		{
			return videoReady;
		}
		
		/// <summary>
		/// The reward of a watched video: twice the gold, on the main panel.
		/// </summary>
		public void showRewardVideo(int gold)
		{
			Util.FindMainPanel().GetComponent<MainPanel>().addGold(gold * 2, true);
		}
	}
}
