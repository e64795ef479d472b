using UnityEngine;
namespace PickABoxMinigame
{
	/// <summary>The interface shared by prefab boxes.</summary>
	public interface IBox
	{
		/// <summary>
		/// The reward is untyped, so each box must accept whatever type its IReward passes in.
		/// </summary>
		void SetReward( object reward );

		void OnGameStart();												// the event will be called on game start

		void OnPick();													// the event will be called, when user selected the box

		GameObject GetRewardGO();										// to get the game object with reward, which will be colected by box on pick

		GameObject GetBoxGO();											// to get the box game object, which will have animation on Pick

		object GetRewardValue();										// to get reward value for comparion in IReward implementation
	}
}
