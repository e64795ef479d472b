/*
 * Plays sound effects: PlaySound maps a Sounds value to one of the clips assigned in the Inspector
 * and plays it with PlayOneShot on the AudioSource attached to the same GameObject. A string
 * overload first parses the name into a Sounds value, so UI events can pass plain text. The
 * AudioSource is fetched in Start, so both overloads rely on Start having run before they are
 * called.
 */
using UnityEngine;

public class SoundManager : SingletonBehaviour<SoundManager>
{

    /// <summary>
    /// Each case in PlaySound plays the field with the same name as its Sounds member.
    /// </summary>
    public AudioClip Clicker, MinionMerge, BoxOpen, NewMinionDiscovered, PutMinionIntoCell, OpenPanel, ClosePanel,
        ButtonClick, DoubleProductionWatched, DropBox, CoinProduce, ShowSpeech, OnMinionBuy, StartDragMinion, SuccesfulPurchase,
        OnLevelUp, GotGift, OpenGiftPanel, OpenRateMe, AchievementUnlocked, AchievementGetReward, OpenStarterPack, GotNewMinion, Swipe,
        NotEnough, DropEventBox;

    AudioSource _audioSource;

    void Start ()
    {
        _audioSource = GetComponent<AudioSource>();
    }

    public void PlaySound(Sounds sound)
    {
        // PlayOneShot lets several clips overlap on one source without stopping each other; a
        // Sounds value with no case here plays nothing.
        switch (sound)
        {
            case Sounds.Clicker:
                _audioSource.PlayOneShot(Clicker);
                break;
            case Sounds.MinionMerge:
                _audioSource.PlayOneShot(MinionMerge);
                break;
            case Sounds.BoxOpen:
                _audioSource.PlayOneShot(BoxOpen);
                break;
            case Sounds.NewMinionDiscovered:
                _audioSource.PlayOneShot(NewMinionDiscovered);
                break;
            case Sounds.PutMinionIntoCell:
                _audioSource.PlayOneShot(PutMinionIntoCell);
                break;
            case Sounds.OpenPanel:
                _audioSource.PlayOneShot(OpenPanel);
                break;
            case Sounds.ClosePanel:
                _audioSource.PlayOneShot(ClosePanel);
                break;
            case Sounds.ButtonClick:
                _audioSource.PlayOneShot(ButtonClick);
                break;
            case Sounds.DoubleProductionWatched:
                _audioSource.PlayOneShot(DoubleProductionWatched);
                break;
            case Sounds.DropBox:
                _audioSource.PlayOneShot(DropBox);
                break;
            case Sounds.CoinProduce:
                _audioSource.PlayOneShot(CoinProduce);
                break;
            case Sounds.ShowSpeech:
                _audioSource.PlayOneShot(ShowSpeech);
                break;
            case Sounds.OnMinionBuy:
                _audioSource.PlayOneShot(OnMinionBuy);
                break;
            case Sounds.StartDragMinion:
                _audioSource.PlayOneShot(StartDragMinion);
                break;
            case Sounds.SuccesfulPurchase:
                _audioSource.PlayOneShot(SuccesfulPurchase);
                break;
            case Sounds.OnLevelUp:
                _audioSource.PlayOneShot(OnLevelUp);
                break;
            case Sounds.GotGift:
                _audioSource.PlayOneShot(GotGift);
                break;
            case Sounds.OpenGiftPanel:
                _audioSource.PlayOneShot(OpenGiftPanel);
                break;
            case Sounds.OpenRateMe:
                _audioSource.PlayOneShot(OpenRateMe);
                break;
            case Sounds.AchievementUnlocked:
                _audioSource.PlayOneShot(AchievementUnlocked);
                break;
            case Sounds.AchievementGetReward:
                _audioSource.PlayOneShot(AchievementGetReward);
                break;
            case Sounds.OpenStarterPack:
                _audioSource.PlayOneShot(OpenStarterPack);
                break;
            case Sounds.GotNewMinion:
                _audioSource.PlayOneShot(GotNewMinion);
                break;
            case Sounds.Swipe:
                _audioSource.PlayOneShot(Swipe);
                break;
            case Sounds.NotEnough:
                _audioSource.PlayOneShot(NotEnough);
                break;
            case Sounds.DropEventBox:
                _audioSource.PlayOneShot(DropEventBox);
                break;

        }
    }

    public void PlaySound(string sound)
    {
        // Enum.Parse with ignoreCase set to true accepts any casing, so "buttonclick" plays
        // ButtonClick; a name that is not a Sounds member throws an ArgumentException.
        PlaySound((Sounds)System.Enum.Parse(typeof(Sounds), sound, true));
    }
}
