/// <summary>
/// Welcome is 0 and Finished is 9; inserting a step renumbers every later step.
/// </summary>
public enum TutorialStep
{
    Welcome,
    TapToOpenCrates,
    LetsDoItAgain,
    IdenticalCanBeMerged,
    DisplayAnimation,
    RepeatedlyTapDoDrop,
    WaitingBeforeShop,
    OpenTheShop,
    UseYourCoins,
    Finished,
    // Past every saved step, so Cell.IsReallyEmpty passes in every step.
    ChoiceBetween0Or1,
}
