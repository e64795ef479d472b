using System.Collections.Generic;
namespace PickABoxMinigame
{
	/// <summary>
	/// Internal, so only this assembly can implement it, unlike the public IBox it works on.
	/// </summary>
	internal interface IReward
	{
		void SetRewardsToBoxes( List<IBox> boxesList );				// This event calls, when boxes been generated in game progress and sets appropriate rewards to thos boxes

		void NullifySettings();										// to nullify all settings related to the reward

		void GiveRewardToUser( IBox box );							// gives selected reward to user

		void OnClick_Watch();										// called on pressing the watch button in HUD and handles the video request

		void OnVideoWatched();										// called in case of ad successful completion
	}
}
