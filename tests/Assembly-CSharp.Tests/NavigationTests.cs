/*
 * Covers moving among the spaces: the wrap-around order of siblings, selection by a short click,
 * the Back, Next and Previous buttons, gliding a model back and the Contains check. Most tests
 * launch, select by clicking a space's screen point and wait 1.2 s for the glide. They then read
 * the manager's current space, its buttons and popup, and the models' materials, colliders and
 * labels. The first test instead builds a parent and four children by hand on an emptied host,
 * with no scene manager involved.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class NavigationTests : SceneTest
{
    [Fact]
    public void FollowingInteractiveSpaceWrapsAndSkipsTheOneThatIsNot()
    {
        // The host is emptied, so only the hand-built spaces exist. The root's direct subspaces
        // are initialized before each child looks up its parent.
        Host.Reset();
        GameObject parent = new GameObject("Parent");
        GameObject[] children = new[] { "A", "B", "NotInteractive", "C" }.Select(n => new GameObject(n)).ToArray();
        foreach (GameObject child in children)
        {
            child.transform.parent = parent.transform;
        }
        GraniliaSpace root = parent.AddComponent<GraniliaSpace>();
        GraniliaSpace[] spaces = children.Select(c => c.AddComponent<GraniliaSpace>()).ToArray();
        root.InitializeDirectSubspaces();
        foreach (GraniliaSpace space in spaces)
        {
            // m_IsInteractive is set on each child before its parent link is made.
            space.m_IsInteractive = space.name != "NotInteractive";
            space.InitializeParentSpace();
        }

        // Going forward, A gives B and B skips NotInteractive to reach C. C wraps to A, and going
        // backward from A wraps to C.
        Assert.Same(spaces[1], spaces[0].FindFollowingInteractiveSpace(true));
        Assert.Same(spaces[3], spaces[1].FindFollowingInteractiveSpace(true));
        Assert.Same(spaces[0], spaces[3].FindFollowingInteractiveSpace(true));
        Assert.Same(spaces[3], spaces[0].FindFollowingInteractiveSpace(false));
    }
}

public class SelectionTests : SceneTest
{
    [Fact]
    public void ShortClickOnASpaceSelectsItAndGlidesToIt()
    {
        Launch();
        GraniliaSpace serreA = m_Scene.Space("SerreA");
        // The click selects SerreA in the same frame: title, navigation buttons and neighbour
        // icons (previous SerreC, next SerreB) are set at once, but Next stays off until the glide
        // ends.
        ClickAt(ScreenPoint(serreA.transform.position));

        Assert.Same(serreA, Manager.m_CurrentSpace);
        Assert.Equal("Serre A", Manager.m_Popup.m_Title.text);
        Assert.True(Manager.m_NavigationButtons.activeSelf);
        Assert.Equal("SerreCIcon", Manager.m_PreviousButtonSpaceIcon.sprite.name);
        Assert.Equal("SerreBIcon", Manager.m_NextButtonSpaceIcon.sprite.name);
        Assert.False(Manager.m_NextButton.interactable);

        // After the glide, the sibling SerreB is faded and hidden, SerreA's child SerreA-Nord is
        // clickable with its label shown, and the background takes SerreA's colour.
        Host.Wait(1.2f);
        GraniliaSpace serreB = m_Scene.Space("SerreB");
        Assert.All(serreB.m_Materials, m => Assert.Equal(0, m.color.a));
        Assert.False(serreB.m_Model.activeSelf);
        Assert.True(m_Scene.Space("SerreA-Nord").GetComponent<Collider>().enabled);
        Assert.Equal(1, m_Scene.Space("SerreA-Nord").m_3DEtiquette.GetComponent<CanvasGroup>().alpha);
        Assert.True(Manager.m_NextButton.interactable && Manager.m_BackButton.interactable);
        Assert.Equal(serreA.transform.position, Orbit.m_Target.position);
        Assert.Equal(45, Orbit.transform.eulerAngles.y, 2);
        Assert.Equal(serreA.m_BackgroundColor, Manager.m_BackgroundCanvas.GetComponent<UnityEngine.UI.Image>().color);
    }

    [Fact]
    public void AHoldOrAClickOverTheInterfaceDoesNotZoom()
    {
        Launch();
        Vector2 serreA = ScreenPoint(m_Scene.Space("SerreA").transform.position);
        // A hold of 0.25 s is not a short click, so the root Site stays current.
        ClickAt(serreA, 0.25f);
        Assert.Same(m_Scene.Space("Site"), Manager.m_CurrentSpace);

        // With the pointer entered on a button, a click over SerreA opens no popup and selects
        // nothing.
        Host.Enter(Ui("About"));
        ClickAt(serreA);
        Assert.False(Manager.m_Popup.gameObject.activeSelf);
        Assert.Same(m_Scene.Space("Site"), Manager.m_CurrentSpace);
    }

    [Fact]
    public void TheQuadrantOfTheCameraGivesTheAngleOfTheGlide()
    {
        Launch();
        // Starting at yaw 100, which lies between 90 and 180, the glide ends at 135, whereas from
        // the launch pose the same selection ends at 45.
        Orbit.transform.rotation = Quaternion.Euler(30, 100, 0);
        Host.Frame();
        Select("SerreA");
        Assert.Equal(135, Orbit.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void BackGoesToTheParentAndHidesTheNavigationAtTheRoot()
    {
        Launch();
        Select("SerreA");
        Select("SerreA-Nord");
        // Back from SerreA-Nord returns to SerreA and keeps the navigation buttons shown.
        Press("Back");
        Assert.Same(m_Scene.Space("SerreA"), Manager.m_CurrentSpace);
        Assert.True(Manager.m_NavigationButtons.activeSelf);

        Host.Wait(1.2f);
        // Its facing check off, only the parent's Show can bring Serre B back.
        GraniliaSpace serreB = m_Scene.Space("SerreB");
        serreB.m_DotProducts[0].enabled = false;
        // Back from SerreA reaches the root, where the navigation buttons and the popup are
        // hidden.
        Press("Back");
        Assert.Same(m_Scene.Space("Site"), Manager.m_CurrentSpace);
        Assert.False(Manager.m_NavigationButtons.activeSelf);
        Assert.False(Manager.m_Popup.gameObject.activeSelf);
        Host.Wait(1.2f);
        Assert.All(serreB.m_Materials, m => Assert.Equal(1, m.color.a));
    }

    [Fact]
    public void NextWrapsPastTheSpaceThatIsNotInteractive()
    {
        Launch();
        Select("SerreC");
        // Next from SerreC wraps round to SerreA, and Previous comes back to SerreC. After that,
        // SerreA's child models are hidden.
        Press("Next");
        Assert.Same(m_Scene.Space("SerreA"), Manager.m_CurrentSpace);
        Host.Wait(1.2f);
        Press("Previous");
        Assert.Same(m_Scene.Space("SerreC"), Manager.m_CurrentSpace);
        Host.Wait(1.2f);
        Assert.All(new[] { "SerreA-Nord", "SerreA-Sud" }, s => Assert.False(m_Scene.Space(s).m_Model.activeSelf));
    }

    [Fact]
    public void ReinitializePositionGlidesTheModelBackAndContainsLooksBelow()
    {
        Launch();
        GraniliaSpace serreA = m_Scene.Space("SerreA");
        // The model is moved 10 units off and then glides back: it is still away after 0.5 s and
        // back on m_InitialPosition by 1.2 s.
        serreA.m_Model.transform.position = new Vector3(10, 0, 0);
        serreA.ReinitializePosition();
        Host.Wait(0.5f);
        Assert.NotEqual(serreA.m_InitialPosition, serreA.m_Model.transform.position);
        Host.Wait(0.7f);
        Assert.Equal(serreA.m_InitialPosition, serreA.m_Model.transform.position);

        GraniliaSpace site = m_Scene.Space("Site");
        // Contains holds for a grandchild and for the space itself, but not for a sibling.
        Assert.True(site.Contains(m_Scene.Space("SerreA-Sud")));
        Assert.True(serreA.Contains(serreA));
        Assert.False(serreA.Contains(m_Scene.Space("SerreB")));
    }
}
