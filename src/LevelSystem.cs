/*
 * Tracks progress against per-level point thresholds and runs the level-up panel. ShowLevelUpHUD
 * opens the panel and fires timed animator triggers. After 1.5 s a click or any key may close it,
 * which reverses the triggers and hides the panel 0.5 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Prestige;
using Engine;

public class LevelSystem : SingletonBehaviour<LevelSystem>
{
    public Image SliderImg;
    public Text LevelText;
    public Text ProgressText;
    public List<int> LevelsPoints;

    public GameObject LevelUpHUD;

    public Animator StarAnimator;

    public Animator TitleAnim;
    public Animator StarAnim;
    public Animator MoreSpaceAnim;
    public Animator TapToContAnim;

    public Text LevelNumberText;

    public int CurrentLevel = 0;
    public int CurrentProgress;

    bool _canClosePanel = false;

    void Start()
    {
    }

    void CheckLoadedPointsOnStart()
    {
        if (CurrentProgress >= LevelsPoints[CurrentLevel])
        {
            LevelUp();
        }

        UpdateLevelUI();

        Invoke("PlayStarBounceAnimation", 0.5f);
    }

    public void AddProgressPoints(int points)
    {
        // Each call checks only the current level's threshold, so CurrentLevel must be a valid
        // index into LevelsPoints.
        CurrentProgress += points;

        if (CurrentProgress >= LevelsPoints[CurrentLevel])
        {
            LevelUp();
        }

        UpdateLevelUI();

        Invoke("PlayStarBounceAnimation", 0.5f);
    }

    void PlayStarBounceAnimation()
    {
    }

    public void UpdateLevelUI()
    {
    }

    [ContextMenu("LevelUp")]
    void LevelUp()
    {
    }

    IEnumerator LevelUpCoroutine()
    {
        TitleAnim.SetTrigger("Start");
        StarAnim.SetTrigger("Start");

        yield return new WaitForSeconds(1f);

        MoreSpaceAnim.SetTrigger("Start");
        SoundManager.Instance.PlaySound(Sounds.ClosePanel);

        yield return new WaitForSeconds(0.5f);
        TapToContAnim.SetTrigger("Start");

        // Close requests are accepted only from here on.
        _canClosePanel = true;
    }

    public void OnClick_CloseLevelUp()
    {
        if (_canClosePanel)
        {
            StartCoroutine(CloseLevelUp());
        }
    }

    IEnumerator CloseLevelUp()
    {
        TapToContAnim.SetTrigger("Back");
        MoreSpaceAnim.SetTrigger("Back");
        StarAnim.SetTrigger("Back");
        TitleAnim.SetTrigger("Back");

        // Cleared at once so repeated input during the 0.5 s exit does not restart it.
        _canClosePanel = false;

        SoundManager.Instance.PlaySound(Sounds.GotNewMinion);

        yield return new WaitForSeconds(0.5f);
        LevelUpHUD.SetActive(false);
    }

    [ContextMenu("ShowLevelUp")]
    void ShowLevelUpHUD()
    {
        LevelUpHUD.SetActive(true);
        // Shows one-based numbering: CurrentLevel 0 displays 1.
        LevelNumberText.text = (CurrentLevel + 1).ToString();

        StartCoroutine(LevelUpCoroutine());
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.L))
        {
            LevelUp();
        }

        // Input.anyKeyDown is also true for mouse buttons, so any click or key closes a ready
        // panel.
        if (Input.anyKeyDown && _canClosePanel)
        {
            OnClick_CloseLevelUp();
        }
    }
}
