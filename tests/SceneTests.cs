/*
 * Checks the scene components, either in the match scene the host builds or on bare GameObjects
 * made in the test: water and its refraction camera, camera follow and fog, see-through fish, sea
 * borders, fish groups, small animators, fog overrides, fly-to animations, animation events,
 * off-screen indicators and unscaled timing. Add creates a GameObject with one component, and
 * Countdown gives TimeShowBase a time the test can set. Most tests change a value, wait a short
 * time through Do, and compare transforms, material values or active flags.
 */
using System.Linq;
using TORVILOR;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The scene components, in the match scene the host builds or on objects made here.</summary>
public class SceneTests : GameTest
{
    /// <summary>
    /// Countdown feeds TimeShowBase a fixed time and always reports its targets as set, so the base
    /// class can run on a bare object.
    /// </summary>
    class Countdown : TimeShowBase
    {
        public int time;
        protected override bool CheckNull() { return false; }
        protected override int GetTime() { return time; }
    }

    static T Add<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }

    [Fact]
    public void TheWaterBuildsItsGridAndARefractionCameraThatLeavesItOut()
    {
        Boot();
        var water = GameObject.Find("Water");
        var mesh = water.GetComponent<MeshFilter>().sharedMesh;
        // 121 vertices form an 11 by 11 grid. The 10 by 10 quads, with two triangles each of three
        // indices, give 600 indices. Index 60 (5 * 11 + 5) is the centre vertex, which must face
        // up.
        Assert.Equal(121, mesh.vertices.Length);
        Assert.Equal(600, mesh.triangles.Length);
        Assert.Equal(Vector3.up, mesh.normals[60]);
        Assert.Equal(LayerMask.NameToLayer("Water"), water.layer);
        Assert.Equal(DepthTextureMode.Depth, Camera.main.depthTextureMode);
        var refraction = GameObject.Find("Water______torvilor_refraction_camera").GetComponent<Camera>();
        // The refraction camera's culling mask must leave out the water's own layer bit, and its
        // target texture, as wide as the screen, is the one the material samples.
        Assert.Equal(0, refraction.cullingMask & (1 << water.layer));
        Assert.Equal(Screen.width, refraction.targetTexture.width);
        var material = water.GetComponent<MeshRenderer>().sharedMaterial;
        Assert.Same(refraction.targetTexture, material.GetTexture("_RefractionTex"));
        Assert.Equal(new Vector4(water.GetComponent<Water>().WaveAmplitude, 0, 0, 0), material.GetVector("_GAmplitude"));

        // Gone with the water: its refraction camera and texture. Water woken with no main camera.
        var texture = refraction.targetTexture;
        Object.DestroyImmediate(water);
        Assert.Null(GameObject.Find("Water______torvilor_refraction_camera"));
        Assert.True(texture == null);
        Object.DestroyImmediate(Camera.main.gameObject);
        var other = new GameObject("Other Water");
        other.AddComponent<MeshRenderer>().sharedMaterial = new Material(null);
        other.AddComponent<Water>();
        Assert.Equal(new Vector4(0, 0.1f, 0, 0), other.GetComponent<MeshRenderer>().sharedMaterial.GetVector("_GDirectionAB"));
    }

    [Fact]
    public void TheCameraFollowsThePlayerRisesWithItsLevelAndSetsTheFog()
    {
        Boot();
        StartMatch();
        var master = Player.Instance;
        var cam = Camera.main.transform;
        Assert.Equal(master.WorldPosition.x, cam.position.x, 2);
        Assert.Equal(master.WorldPosition.y, cam.position.y, 2);
        Assert.Equal(700f, cam.position.z, 2);
        Assert.Equal(300f, RenderSettings.fogStartDistance, 2);
        Grow(master, 2);
        Do("wait 2");
        Assert.InRange(cam.position.z, 710f, 950f);
        // The fog start moves with the camera: it stays 300 plus how far the camera's z has risen
        // above 700, so a camera at z 800 gives 400.
        Assert.Equal(300f + cam.position.z - 700f, RenderSettings.fogStartDistance, 2);
    }

    [Fact]
    public void ABiggerFishBetweenTheCameraAndThePlayerTurnsSeeThroughUntilItMoves()
    {
        Boot();
        StartMatch();
        Tier(4).SetActive(true);
        var boat = Food(4);
        var shader = boat.m_Renderer.material.shader;
        boat.transform.position = Player.Instance.transform.position;
        Do("wait 0.05");
        var transparent = boat.GetComponent<AutoTransparent>();
        Assert.True(transparent.IsTransparent);
        // While the boat sits over the player, its material uses GameSetting's transparent shader;
        // once it has moved 1000 units away, the shader it had before comes back.
        Assert.Same(GameSetting.Instance.m_TranparentShader, boat.m_Renderer.material.shader);
        boat.transform.position += Vector3.right * 1000;
        Do("wait 0.1");
        Assert.False(transparent.IsTransparent);
        Assert.Same(shader, boat.m_Renderer.material.shader);
    }

    [Fact]
    public void TheSeaBorderTurnsFishBackToTheCentreAndBoatsAboutFace()
    {
        Boot();
        var fish = Food(0);
        Assert.Null(fish.m_Group);
        fish.transform.position = new Vector3(-2050, -750, 0);
        var boat = Food(4);
        var heading = boat.CurrentMoveDir;
        boat.transform.position = new Vector3(2050, -750, 0);
        Do("wait 0.1");
        // A lone fish past the left border turns to swim toward +x, the centre. A boat past the
        // right border reverses the x of its heading.
        Assert.True(Vector3.Dot(fish.CurrentMoveDir.normalized, Vector3.right) > 0.99f);
        Assert.Equal(-heading.x, boat.CurrentMoveDir.x, 3);
    }

    [Fact]
    public void AFishGroupSwimsTogetherAndGoesWithItsLastFish()
    {
        Boot();
        var group = Tier(0).GetComponentsInChildren<FishGroup>().First();
        var fish = group.GetComponentsInChildren<FishUnit>();
        var start = fish.Select(f => f.transform.position).ToArray();
        Do("wait 1");
        var moved = fish.Select((f, i) => f.transform.position - start[i]).ToArray();
        Assert.True(moved[0].magnitude > 0);
        // All fish in the group must move by the same offset, within 0.01. Once every fish has
        // died, the group object is gone.
        Assert.All(moved, m => Assert.True((m - moved[0]).magnitude < 0.01f));
        foreach (var f in fish) f.Dead(null);
        Do("wait 0.05");
        Assert.True(group == null);
    }

    [Fact]
    public void SmallComponentsRotateScrollAndPointAsSet()
    {
        Boot();
        var spin = Add<AutoRotate>("Spin");
        spin.speed = new Vector3(0, 0, 90);
        var orbit = Add<RotateAround>("Orbit");
        orbit.Target = new GameObject("Centre").transform;
        orbit.transform.position = new Vector3(10, 0, 0);
        orbit.AngleSpeed = 1.5f;
        orbit.KeepUp = true;
        var uv = Add<MeshRenderer>("UV").gameObject.AddComponent<RotateUV>();
        uv.Speed = 90;
        var raw = Add<RawImage>("Raw").gameObject.AddComponent<ScrollRawUV>();
        raw.Speed = new Vector2(0.5f, 0);
        var point = Add<ForceDirection>("Point");
        point.Direction = Vector3.right;
        Do("wait 1");
        // 90 degrees per second about z for 1 s gives a 90 degree turn.
        Assert.Equal(90f, spin.transform.localEulerAngles.z, 0);
        Assert.Equal(0f, orbit.transform.position.x, 1);
        Assert.Equal(10f, orbit.transform.position.y, 1);
        Assert.True((orbit.transform.up - Vector3.up).magnitude < 0.001f);
        // A Speed of 90 over 1 s ends as π/2 in _Angle, so the shader receives the angle in
        // radians.
        Assert.Equal(Mathf.PI / 2, uv.m_Renderer.material.GetFloat("_Angle"), 1);
        Assert.Equal(0.5f, raw.GetComponent<RawImage>().uvRect.x, 1);
        Assert.True((point.transform.up - Vector3.right).magnitude < 0.001f);
    }

    [Fact]
    public void FogSettingsAreOverriddenOnlyWhileTheirCameraRenders()
    {
        Boot();
        var fog = Add<Camera>("Fog Camera").gameObject.AddComponent<SetFogSettings>();
        fog.fog = true;
        fog.fogStartDistance = 5;
        fog.fogMode = FogMode.Linear;
        Do("wait 0.05");
        float start = RenderSettings.fogStartDistance;
        // SendMessage calls the component's render hooks by name: OnPreRender applies this
        // component's fog, and OnPostRender restores the fog start read beforehand.
        fog.gameObject.SendMessage("OnPreRender");
        Assert.Equal(5f, RenderSettings.fogStartDistance);
        Assert.Equal(FogMode.Linear, RenderSettings.fogMode);
        fog.gameObject.SendMessage("OnPostRender");
        Assert.Equal(start, RenderSettings.fogStartDistance);
    }

    [Fact]
    public void LabelsAndCoinsMoveToTheirEndThenCallBackAndGo()
    {
        Boot();
        var label = Add<Text>("Exp");
        var exp = label.gameObject.AddComponent<ExpAnimation>();
        exp.Label_txt = label;
        var coin = Add<CoinAnimation>("Coin");
        int ended = 0;
        exp.Play("+5", Vector3.zero, new Vector3(100, 50, 9), () => ended++);
        coin.Play(Vector3.zero, new Vector3(0, 300, 0), () => ended++);
        Assert.Equal("+5", label.text);
        Do("wait 0.2");
        // Midway the label lies between start and end in x, but its z stays 0 even though the end
        // point has z 9.
        Assert.InRange(exp.transform.localPosition.x, 10f, 90f);
        Assert.Equal(0f, exp.transform.localPosition.z);
        Do("wait 0.4");
        Assert.Equal(2, ended);
        // After about 0.6 s both callbacks have run and both objects have destroyed themselves.
        Assert.True(exp == null && coin == null);

        var countdown = Add<Countdown>("Countdown");
        countdown.Root = new GameObject("Root");
        countdown.Label_Time = Add<Text>("Time");
        countdown.time = 90000;
        Do("wait 0.05");
        // 90000 s is 1 day and 3600 s, shown as the day count only. A time of 0 hides Root.
        Assert.Equal("1" + LocalizationSetting.Instance.GetString("2087"), countdown.Label_Time.text);
        countdown.time = 0;
        Do("wait 0.05");
        Assert.False(countdown.Root.activeSelf);
    }

    [Fact]
    public void AnAnimationEventInvokesItsTargetsMethodOnTheNextFrame()
    {
        Boot();
        var item = Add<TournamentItem>("Round");
        item.m_AnimationFlag = item.gameObject.AddComponent<Animation>();
        var events = Add<AnimationEventInvoke>("Events");
        events.Target = item;
        events.DoEvent("Play");
        // The event does not play the animation at once; it starts on a later frame.
        Assert.False(item.m_AnimationFlag.isPlaying);
        Do("wait 0.05");
        Assert.True(item.m_AnimationFlag.isPlaying);
    }

    [Fact]
    public void IndicatorArrowsPointAtSharksOffScreenOnly()
    {
        Boot();
        StartMatch();
        var ai = FirstAI();
        var indicator = Window<UIGamePlay>(EUIName.GamePlay).Root_Indicator.GetComponentsInChildren<GamePlayIndicator>().First(i => i.name == ai.m_Data.name);
        ai.transform.position = Player.Instance.transform.position + new Vector3(3000, 0, 0);
        Do("wait 0.05");
        Assert.True(indicator.Im_Arrow.gameObject.activeSelf);
        ai.transform.position = Player.Instance.transform.position + new Vector3(100, 0, 0);
        Do("wait 0.05");
        Assert.False(indicator.Im_Arrow.gameObject.activeSelf);
        Assert.True(indicator.Label_HeadName.gameObject.activeSelf);

        float angle;
        // A point 5000 px to the right at mid-height clamps to 50 px inside the right edge, with
        // an arrow angle of 90 degrees.
        var edge = IndicatorBase.ScreenPointEdgeClamp(new Vector2(5000, Screen.height / 2f), 50, out angle);
        Assert.Equal(Screen.width - 50f, edge.x, 1);
        Assert.Equal(90f, angle, 1);
    }

    [Fact]
    public void RealtimeWaitsAndUnscaledTweensRunWhileTimeIsPaused()
    {
        Boot();
        StartMatch();
        GameManager.Instance.GameOver();
        Time.timeScale = 0;
        Do("wait 0.5");
        // With time paused, the Continue button still appears after 0.5 s of wait, so its delay
        // does not depend on timeScale.
        Assert.True(Window<UIGameOver>(EUIName.GameOver).Btn_Continue.gameObject.activeSelf);

        UIManager.Instance.OpenWindow<UIGDPRTips>(EUIName.GDPRTips);
        var tips = Window<UIGDPRTips>(EUIName.GDPRTips);
        Do("wait 0.05");
        // The tips slide-in also runs on unscaled time: it is partway at 0.05 s and reaches 0 by
        // 0.65 s.
        Assert.InRange(tips.Root.anchoredPosition3D.y, 1f, 199f);
        Do("wait 0.6");
        Assert.Equal(0f, tips.Root.anchoredPosition3D.y);
        // timeScale is global, so it is put back to 1 before the test ends.
        Time.timeScale = 1;
    }
}
