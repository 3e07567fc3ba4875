/*
 * Starts the game from three saved states and checks where it lands: with no saved login it goes
 * from the splash to the registration screen's login view, a saved verified login fills the main
 * menu from the login reply, and an offline start reaches the main menu but fills the name only
 * once the network becomes reachable.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A1 the start and A2 the login refresh.</summary>
[Collection("game")]
public class StartTests
{
    [Fact]
    public void NewUserSeesSplashThenLoginSubScreen()
    {
        Game.ClearSaves();
        Game.Start();
        Assert.True(Game.Until(() => Game.Shows(ScreenType.SPLASH)));
        Assert.True(Game.Until(() => Game.Shows(RegistrationScreens.LOGIN)));
        Assert.True(Game.Shows(ScreenType.REGISTRATION));
        Assert.False(Game.Shows(ScreenType.MAIN_MENU));
    }

    [Fact]
    public void SavedVerifiedUserSeesMainMenuFilledFromLogin()
    {
        Game.MakeAccount("9000000001", "secret1", "Asha");
        Game.StartSaved("9000000001", "secret1");
        Assert.True(Game.Until(() => MainMenuController.instance != null && MainMenuController.instance.userName.text == "Asha"));
        Assert.True(Game.Shows(ScreenType.MAIN_MENU));
        Assert.Equal("500", MainMenuController.instance.coinText.text);
        // The referral code shown is REF followed by the numeric user id.
        Assert.Equal("REF" + GlobalGameManager.USER_ID, MainMenuController.instance.ReferralCodeText.text);
        Assert.Empty(Application.exceptions);
    }

    [Fact]
    public void OfflineStartPollsThenRefreshes()
    {
        Game.MakeAccount("9000000002", "secret2", "Ravi");
        Game.ClearSaves();
        Game.SaveLogin("9000000002", "secret2");
        Application.internetReachability = NetworkReachability.NotReachable;
        Game.Start();
        // Set again after Start, so the run begins unreachable whatever Start left in place.
        Application.internetReachability = NetworkReachability.NotReachable;
        Assert.True(Game.Until(() => Game.Shows(ScreenType.MAIN_MENU)));
        // A never-true predicate only lets time pass, so the next line can show the name stayed
        // unfilled while unreachable.
        Game.Until(() => false, 3);
        Assert.NotEqual("Ravi", MainMenuController.instance.userName.text);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Assert.True(Game.Until(() => MainMenuController.instance.userName.text == "Ravi"));
    }
}
