/*
 * Tests scene scripts and library helpers on bare GameObjects. Each test wires component fields by
 * hand, runs frames through Run and then checks transforms or the objects left in the scene. The
 * constructor in TestBase gives every test an empty scene and reset static flags.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J14, J16, J17 on the few objects a scene holds for them, and the library calls J37–J39.</summary>
public class TrackPartsTests : TestBase
{
    static GameObject Runner(string tag)
    {
        // Gravity is off so the runner stays at the origin, inside the trigger box that also sits
        // there. Unity reports trigger contacts only when one of the pair has a Rigidbody.
        var r = new GameObject(tag, typeof(Rigidbody), typeof(BoxCollider)) { tag = tag };
        r.GetComponent<Rigidbody>().useGravity = false;
        return r;
    }

    [Fact]
    public void J14_TheFirstRunnerThrough_SpawnsOneOfTheThreeWorldsAtTheTriggerPoint()
    {
        // Registering each world as a prefab is what makes its instances appear as
        // "WorldN(Clone)".
        var worlds = new[] { 1, 2, 3 }.Select(i => Engine.MakePrefab(new GameObject("World" + i))).ToArray();
        var point = new GameObject("TriggerPoint");
        point.transform.position = new Vector3(0, 0, 900);
        point.transform.rotation = Quaternion.Euler(0, 90, 0);
        var trigger = new GameObject("NewWorldTrigger", typeof(BoxCollider), typeof(TriggerNewWorld));
        trigger.GetComponent<BoxCollider>().isTrigger = true;
        var t = trigger.GetComponent<TriggerNewWorld>();
        (t.World1, t.World2, t.World3, t.TriggerPoint) = (worlds[0], worlds[1], worlds[2], point);

        Runner("Player");
        Run(0.1f);
        var spawned = Engine.SceneObjects.Where(o => o.name.StartsWith("World")).ToArray();
        // This count also shows that the source objects handed to MakePrefab do not count as scene
        // objects.
        Assert.Single(spawned);
        Assert.Contains(spawned[0].name, new[] { "World1(Clone)", "World2(Clone)", "World3(Clone)" });
        Assert.Equal(point.transform.position, spawned[0].transform.position);
        // Yaw is compared to three decimals because the rotation is rebuilt through a quaternion.
        Assert.Equal(90, spawned[0].transform.eulerAngles.y, 3);

        // A second runner in the same trigger must not add a world, so the trigger spawns only
        // once.
        Runner("Enemy");
        Run(0.1f);
        Assert.Single(Engine.SceneObjects, o => o.name.StartsWith("World"));
    }

    [Fact]
    public void J16_TheCamerasFollowTheirTargets()
    {
        var runner = new GameObject("Player_Ninja");
        var camera = new GameObject("Main Camera", typeof(CameraScript)).GetComponent<CameraScript>();
        (camera.player, camera.OffsetX, camera.OffsetY, camera.OffsetZ) = (runner, 1, -10, 20);
        runner.transform.position = new Vector3(15, 1, 300);
        Run(1 / 60f);
        // The camera sits at the target minus its offsets: (15-1, 1-(-10), 300-20) gives (14, 11,
        // 280).
        Assert.Equal(new Vector3(14, 11, 280), camera.transform.position);

        var a = new GameObject("A");
        a.transform.position = new Vector3(0, 0, 50);
        a.transform.rotation = Quaternion.Euler(0, 90, 0);
        var b = new GameObject("B");
        b.transform.position = new Vector3(20, 0, 100);
        var follow = new GameObject("FollowCamera", typeof(CameraFollow)).GetComponent<CameraFollow>();
        follow.targets = new[] { a, b };
        var cam = follow.transform;
        void Sees(GameObject target, Vector3 at)
        {
            Assert.True(Vector3.Distance(at, cam.position) < 0.01f, cam.position.ToString());
            Assert.True(Vector3.Distance((target.transform.position - cam.position).normalized, cam.forward) < 1e-4f);
        }

        Run(1 / 60f); // a frame closes heightDamping and rotationDamping times deltaTime of the gaps
        // Height and yaw both start at 0, so after one frame each equals the part of the gap that
        // was closed.
        Assert.Equal(follow.height * follow.heightDamping / 60, cam.position.y, 4);
        Assert.Equal(90 * follow.rotationDamping / 60, cam.eulerAngles.y, 2);
        // Five seconds of damping settles the camera within the 0.01 tolerance that Sees uses.
        Run(5);
        // A is turned 90 degrees and faces +x, so "behind" means distance units along -x.
        Sees(a, new Vector3(-follow.distance, follow.height, 50)); // behind A along its heading, above it
        // Space moves the camera to the next target in targets; with two targets a second press
        // wraps back to A.
        Engine.Press(KeyCode.Space);
        Run(5);
        // B is not rotated and faces +z, so the camera waits distance units short of B on z.
        Sees(b, new Vector3(20, follow.height, 100 - follow.distance));
        Engine.Press(KeyCode.Space); // back to the first
        Run(5);
        Sees(a, new Vector3(-follow.distance, follow.height, 50));
    }

    [Fact]
    public void J17_SpinnersTurnAndTheRopeGrowsEveryFrame()
    {
        var star = new GameObject("Mesh", typeof(ShurikenRotator));
        var connecting = new GameObject("ConnectingImage", typeof(ConnectingImageRotator));
        var cards = new GameObject("Cards", typeof(CardRotator));
        cards.GetComponent<CardRotator>().z = 3;
        var car = new GameObject("LoadingCarImage");
        new GameObject("LoadingPanel", typeof(LoadingPanelScript)).GetComponent<LoadingPanelScript>().LoadingCarImage = car;
        var cowboy = new GameObject("Player_Cowboy");
        cowboy.transform.position = new Vector3(15, 1, 100);
        var rope = new GameObject("CowboyRope", typeof(Renderer));
        var grow = new GameObject("RopeController", typeof(RopeSizeIncrease)).GetComponent<RopeSizeIncrease>();
        (grow.Cowboy, grow.Rope, grow.RopeRenderer) = (cowboy, rope, rope);

        // This is ten frames of 1/60 s.
        Run(10 / 60f);
        // Ten frames take the star to 10 degrees, the connecting image to -25 and the car image to
        // -40. Cards with z = 3 reach 30. eulerAngles reports negative angles as 360 minus their
        // size.
        Assert.Equal(10, star.transform.eulerAngles.z, 3);
        Assert.Equal(360 - 25, connecting.transform.eulerAngles.z, 3);
        Assert.Equal(30, cards.transform.eulerAngles.z, 3);
        Assert.Equal(360 - 40, car.transform.eulerAngles.z, 3);
        // The rope's z scale starts at 1 and grows by 0.5 each frame.
        Assert.Equal(1 + 10 * 0.5f, rope.transform.localScale.z, 4);
        // Placed by the length it had before the frame's growth: 5.5 after ten frames.
        Assert.Equal(new Vector3(15, 1, 100 + 5.5f / 2), rope.transform.position);
    }

    class Friend : FriendInfo
    {
        /// <summary>
        /// Fills the FriendInfo properties through the constructor so the tests can build friends
        /// directly.
        /// </summary>
        public Friend(string id, bool online, string room) { UserId = id; IsOnline = online; Room = room; }
    }

    [Fact]
    public void J37_FriendInfo_TellsWhereAFriendIs()
    {
        var playing = new Friend("ann", true, "Winter_R1");
        var onMaster = new Friend("bob", true, "");
        var offline = new Friend("cid", false, "Winter_R1");
        // IsInRoom needs both IsOnline and a non-empty Room. Bob is online but has an empty room,
        // and cid has a room but is offline.
        Assert.Equal(new[] { true, false, false }, new[] { playing, onMaster, offline }.Select(f => f.IsInRoom));
        // ToString writes the id, a tab, " is: " and then the state.
        Assert.Equal("ann\t is: playing", playing.ToString());
        Assert.Equal("bob\t is: on master", onMaster.ToString());
        Assert.Equal("cid\t is: offline", offline.ToString());
    }

    [Fact]
    public void J38_GetActive_IsFalseWhileAParentIsInactive()
    {
        var parent = new GameObject("Parent");
        var child = new GameObject("Child");
        child.transform.SetParent(parent.transform);
        Assert.True(child.GetActive());
        parent.SetActive(false);
        Assert.False(child.GetActive());
        // GetActive follows the parent hierarchy, but activeSelf keeps the object's own flag.
        Assert.True(child.activeSelf);
    }

    /// <summary>
    /// This empty subclass lets a Photon.MonoBehaviour be added as a component.
    /// </summary>
    class Viewed : Photon.MonoBehaviour { }

    [Fact]
    public void J39_PhotonView_IsLookedUpOnceAndKept_UntilThatViewIsDestroyed()
    {
        var car = new GameObject("Car", typeof(PhotonView));
        var body = new GameObject("Body", typeof(Viewed));
        body.transform.SetParent(car.transform);
        var script = body.GetComponent<Viewed>();
        var carView = car.GetComponent<PhotonView>();
        // Body has no view of its own, so the lookup finds the parent's.
        Assert.Same(carView, script.photonView);
        var own = body.AddComponent<PhotonView>();
        // The view found first is kept, even after the object gets its own view.
        Assert.Same(carView, script.photonView);
        Object.Destroy(carView);
        // Destroy takes effect at the end of a frame, and only then does the lookup run again and
        // find own.
        Run(1 / 60f);
        Assert.Same(own, script.photonView);
    }
}
