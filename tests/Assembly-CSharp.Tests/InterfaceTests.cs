/*
 * Checks the game manager's screens and buttons: the launch screen, the main screen, the about
 * window, quit, the custom cursor and the link. Buttons are pressed through SceneTest.Press, which
 * enters, clicks and exits the object and then steps one frame. The results are read from active
 * flags, texts and the host's recorded requests.
 */
using UnityEngine;
using Xunit;

public class InterfaceTests : SceneTest
{
    [Fact]
    public void StartShowsTheLaunchScreenAndSetsTheCameraOnTheRoot()
    {
        // No Launch: at start only the launch screen is up, and its version text is built from
        // Application.version.
        Assert.True(Manager.m_LauchScreen.activeSelf);
        Assert.Equal("Granilia 3D version " + Application.version, Manager.m_VersionApp.text);
        Assert.False(Manager.m_MainScreen.activeSelf || Manager.m_NavigationButtons.activeSelf || Manager.m_Popup.gameObject.activeSelf || Manager.m_APropos.activeSelf);
        Assert.All(new[] { "Launch", "SerreATag" }, b => Assert.NotNull(Ui(b).GetComponent<CustomCursor>()));

        // Even before Launch, the rig glides within 1.2 s to the origin at a yaw of 45.
        Host.Wait(1.2f);
        Assert.Equal(Vector3.zero, Orbit.m_Target.position);
        Assert.Equal(45, Orbit.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void LaunchShowsTheMainScreenAndZoomsOnTheRoot()
    {
        // Launch swaps the screens in the same frame and titles the popup with the root's name.
        // SerreB's collider is checked after the glide.
        Press("Launch");
        Assert.False(Manager.m_LauchScreen.activeSelf);
        Assert.True(Manager.m_MainScreen.activeSelf);
        Assert.Equal("Site", Manager.m_Popup.m_Title.text);
        Host.Wait(1.2f);
        Assert.True(m_Scene.Space("SerreB").GetComponent<Collider>().enabled);
    }

    [Fact]
    public void TheAboutWindowFreezesTheCameraUntilClosed()
    {
        Launch();
        Press("About");
        Assert.True(Manager.m_APropos.activeSelf && Manager.m_BlackBackground.activeSelf);
        Vector3 position = Orbit.transform.position;
        // Left arrow stays held across both checks: it moves nothing while the about window is
        // open, and moves the rig once it is closed.
        Host.SetKey(KeyCode.LeftArrow, true);
        Host.Wait(0.2f);
        Assert.Equal(position, Orbit.transform.position);

        Press("Close");
        Assert.False(Manager.m_APropos.activeSelf);
        Host.Wait(0.2f);
        Assert.NotEqual(position, Orbit.transform.position);
    }

    [Fact]
    public void QuitAsksTheApplicationToQuit()
    {
        Launch();
        Press("Quit");
        // Quit only sets the host's flag, so the test process keeps running.
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void TheCursorIsCustomOverASpaceOrAButtonOnly()
    {
        Launch();
        // The cursor texture is set over SerreA's screen point and cleared over the empty corner
        // (5, 5).
        Host.MoveMouse(ScreenPoint(m_Scene.Space("SerreA").transform.position));
        Host.Frame();
        Assert.NotNull(Host.CursorTexture);
        Host.MoveMouse(new Vector2(5, 5));
        Host.Frame();
        Assert.Null(Host.CursorTexture);

        // Entering the tag sets the custom cursor after a frame, while the click clears it at
        // once, with no frame stepped.
        Host.Enter(Ui("SerreBTag"));
        Host.Frame();
        Assert.NotNull(Host.CursorTexture);
        Host.Click(Ui("SerreBTag"));
        Assert.Null(Host.CursorTexture);
    }

    [Fact]
    public void TheLinkOpensItsAddressOrAMailAddress()
    {
        Launch();
        Press("About");
        // With m_mailto on, the opened address gets the mailto: prefix; with it off, the bare
        // address is opened.
        Press("Link");
        Assert.Equal("mailto:contact@example.org", Host.OpenedUrl);

        Ui("Link").GetComponent<Link>().m_mailto = false;
        Press("Link");
        Assert.Equal("contact@example.org", Host.OpenedUrl);
    }
}
