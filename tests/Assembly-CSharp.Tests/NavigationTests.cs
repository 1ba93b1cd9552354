using System.Linq;
using UnityEngine;
using Xunit;

public class NavigationTests : SceneTest
{
    [Fact]
    public void FollowingInteractiveSpaceWrapsAndSkipsTheOneThatIsNot()
    {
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
            space.m_IsInteractive = space.name != "NotInteractive";
            space.InitializeParentSpace();
        }

        Assert.Same(spaces[1], spaces[0].FindFollowingInteractiveSpace(true));
        Assert.Same(spaces[3], spaces[1].FindFollowingInteractiveSpace(true));
        Assert.Same(spaces[0], spaces[3].FindFollowingInteractiveSpace(true));
        Assert.Same(spaces[3], spaces[0].FindFollowingInteractiveSpace(false));
    }
}
