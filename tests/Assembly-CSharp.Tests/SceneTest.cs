using UnityEngine;
using Xunit;

// The engine stand-in holds one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the example's scene; helpers act as a user does, through the stand-in's frame loop.
/// </summary>
public abstract class SceneTest
{
    protected readonly ExampleScene m_Scene = ExampleScene.Load();

    protected GameManager Manager => m_Scene.m_GameManager;
    protected OrbitalCamera Orbit => m_Scene.m_OrbitalCamera;

    protected GameObject Ui(string name) => m_Scene.m_Objects[name];

    protected void Press(string name)
    {
        Host.Enter(Ui(name));
        Host.Click(Ui(name));
        Host.Exit();
        Host.Frame();
    }

    protected void Launch()
    {
        Press("Launch");
        Host.Wait(1.2f);
    }

    protected Vector2 ScreenPoint(Vector3 world) => m_Scene.m_Camera.WorldToScreenPoint(world);

    // Pointer moved there, left button pressed, held for the given time, released.
    protected void ClickAt(Vector2 point, float hold = 0)
    {
        Host.MoveMouse(point);
        Host.Frame();
        Host.SetMouseButton(0, true);
        Host.Frame();
        Host.Wait(hold);
        Host.SetMouseButton(0, false);
        Host.Frame();
    }

    protected void Select(string space)
    {
        ClickAt(ScreenPoint(m_Scene.Space(space).transform.position));
        Host.Wait(1.2f);
    }

    protected void Tap(Vector2 point)
    {
        Host.SetFingers(point);
        Host.Frame();
        Host.SetFingers();
        Host.Frame();
    }
}
