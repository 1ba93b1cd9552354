/*
 * Checks what the scene shows rather than how it moves: parts that fade when turned toward the
 * camera, 3D labels that fade, face and scale, and the twirl image effect on the camera. Most
 * tests set a state directly, such as a model's rotation or a facing value, then step one frame or
 * call the manager themselves. They then read material alpha, keywords and render queue, canvas
 * alpha and transforms.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class TransparencyTests : SceneTest
{
    [Fact]
    public void APartTurnedTowardTheCameraFadesAndComesBackOpaque()
    {
        Launch();
        GraniliaSpace serreB = m_Scene.Space("SerreB");
        Material material = serreB.m_Materials[0];
        // Turning SerreB's model −90° about x makes its first material fully transparent with
        // alpha blending on after one frame. Turning it +90° restores alpha 1, switches blending
        // off and writes depth again.
        serreB.m_Model.transform.rotation = Quaternion.Euler(-90, 0, 0);
        Host.Frame();
        Assert.Equal(0, material.color.a);
        Assert.True(material.IsKeywordEnabled("_ALPHABLEND_ON"));

        serreB.m_Model.transform.rotation = Quaternion.Euler(90, 0, 0);
        Host.Frame();
        Assert.Equal(1, material.color.a);
        Assert.False(material.IsKeywordEnabled("_ALPHABLEND_ON"));
        Assert.Equal(1, material.GetInt("_ZWrite"));
    }

    [Theory]
    [InlineData("SerreB", -0.2f, 0, 3000)]
    [InlineData("SerreB", 0.15f, 0.5f, 3000)]
    [InlineData("SerreB", 0.4f, 1, -1)]
    [InlineData("SerreC", 0.4f, 0.5f, 3000)]
    public void OpacityFollowsTheFacingValueAndTheMaterialsFactor(string space, float dot, float alpha, int renderQueue)
    {
        // Cases: a facing value of −0.2 gives alpha 0, 0.15 gives 0.5, and 0.4 gives alpha 1 with
        // renderQueue −1, which in Unity means the shader's own queue. For SerreC, 0.4 only
        // reaches 0.5, so its materials' factor caps the opacity.
        DotProduct part = m_Scene.Space(space).m_DotProducts[0];
        part.m_DotProduct = dot;
        TransparencyManager.instance.UpdateOpacity(part);
        Material material = part.m_Renderer.materials[0];
        Assert.Equal(alpha, material.color.a, 3);
        Assert.Equal(renderQueue, material.renderQueue);
    }
}

public class LabelTests : SceneTest
{
    [Fact]
    public void LabelsFadeWithTheirSpaceFaceTheCameraAndScale()
    {
        Launch();
        Etiquette label = m_Scene.Space("SerreB").m_3DEtiquette;
        // After Launch, SerreB's label is fully visible and its rectangle copies m_LookAt's
        // rotation. The target's scale is 0.05 per unit of distance to m_LookAt, e.g. 20 units
        // gives a scale of 1.
        Assert.Equal(1, label.GetComponent<CanvasGroup>().alpha);
        Assert.Equal(label.m_LookAt.rotation.eulerAngles, label.m_Rectangle.rotation.eulerAngles);
        Assert.Equal(Vector3.one * Manager.m_EtiquetteScaleFactor * 10, label.m_Rectangle.localScale);
        float distance = Vector3.Distance(label.m_Target.position, label.m_LookAt.position);
        Assert.Equal(Vector3.one * distance * 0.05f, label.m_Target.localScale);

        // Selecting the sibling SerreA fades this label to 0 and deactivates it.
        Select("SerreA");
        Assert.Equal(0, label.GetComponent<CanvasGroup>().alpha);
        Assert.False(label.gameObject.activeSelf);
    }

    [Fact]
    public void ClickingALabelCallsItsListeners()
    {
        Launch();
        Press("SerreBTag");
        Assert.Same(m_Scene.Space("SerreB"), Manager.m_CurrentSpace);
    }

    [Fact]
    public void InEditModeTheLineFollowsRectangleAndTarget()
    {
        // Edit mode with an empty scene: the label is built by hand, so only the Etiquette's own
        // update runs on the frame.
        Host.Reset();
        Application.isPlaying = false;
        GameObject label = new GameObject("Label");
        Etiquette etiquette = label.AddComponent<Etiquette>();
        etiquette.m_LineRenderer = label.AddComponent<LineRenderer>();
        etiquette.m_Rectangle = new GameObject("Rectangle").transform;
        etiquette.m_Target = new GameObject("Target").transform;
        etiquette.m_Rectangle.parent = etiquette.m_Target.parent = label.transform;
        label.transform.localPosition = new Vector3(0, 1, 0);
        etiquette.m_Rectangle.localPosition = new Vector3(0, 2, 0);
        etiquette.m_Target.localPosition = new Vector3(1, -1, 0);
        Host.Frame();
        // With the label at y 1, the first end is the rectangle's local (0, 2, 0). The second, (1,
        // −2, 0), equals the target's local (1, −1, 0) minus the label's (0, 1, 0).
        Assert.Equal(new Vector3(0, 2, 0), etiquette.m_LineRenderer.GetPosition(0));
        Assert.Equal(new Vector3(1, -2, 0), etiquette.m_LineRenderer.GetPosition(1));
    }

    [Fact]
    public void LookAtCameraTurnsItsObjectAwayFromTheCamera()
    {
        Launch();
        Transform head = m_Scene.m_Objects["SerreAHead"].transform;
        // The head is reset to identity so that one frame must turn it; its forward then points
        // straight away from the camera (dot 1 to four places).
        head.rotation = Quaternion.identity;
        Host.Frame();
        Vector3 away = (head.position - m_Scene.m_Camera.transform.position).normalized;
        Assert.Equal(1, Vector3.Dot(head.forward, away), 4);
    }
}

public class ImageEffectTests : SceneTest
{
    [Fact]
    public void TwirlHandsItsAngleCenterAndRadiusToTheDistortion()
    {
        // No Launch: one frame renders through Twirl, and the last recorded blit holds its
        // material. Centre and radius arrive packed as RenderDistortion packs them, centre in x
        // and y and radius in z and w.
        Twirl twirl = m_Scene.m_Camera.gameObject.AddComponent<Twirl>();
        twirl.shader = new Shader { name = "Twirl" };
        twirl.angle = 90;
        Host.Frame();
        (Texture source, RenderTexture destination, Material material) = Host.Blits.Last();
        Assert.NotNull(source);
        Assert.Equal("Twirl", material.shader.name);
        Assert.Equal(90, material.GetFloat("_Angle"));
        Assert.Equal(new Vector4(0.5f, 0.5f, 0.3f, 0.3f), material.GetVector("_CenterRadius"));
    }
}
