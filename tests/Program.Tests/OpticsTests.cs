// Optics: a LightSource's ray meets the colliders of a mirror, a lens and a prism's faces.
using System.Linq;
using UnityEngine;
using Xunit;

public class OpticsTests : SceneTest
{
    static LightSource Source(Vector3 from, params float[] waves)
    {
        // StartPos is placed at from and DirectionPos one unit along +z, so each source shoots its
        // ray forward along z.
        var source = new GameObject("Source").AddComponent<LightSource>();
        source.LightMaterial = new Material(Shader.Find("Particles/Additive"));
        source.LightColor = Color.white;
        source.WaveLenghts = waves;
        source.StartPos = new GameObject("Start").transform;
        source.DirectionPos = new GameObject("Direction").transform;
        source.StartPos.parent = source.DirectionPos.parent = source.transform;
        source.StartPos.position = from;
        source.DirectionPos.position = from + Vector3.forward;
        return source;
    }

    static T Face<T>(Vector3 position, float yaw) where T : LightInteractObject
    {
        // The face is named after its type and turned yaw degrees about y. A collider must still
        // be added for the ray to hit it.
        var face = new GameObject(typeof(T).Name);
        face.transform.position = position;
        face.transform.rotation = Quaternion.Euler(0, yaw, 0);
        return face.AddComponent<T>();
    }

    // Each drawn segment: where it starts, its direction and its colour.
    static (Vector3 from, Vector3 dir, Color color)[] Rays()
    {
        // Every LineRenderer in the scene is read. A segment's direction comes from its first two
        // positions only.
        return Object.FindObjectsOfType<LineRenderer>()
            .Select(lr => (lr.GetPosition(0), (lr.GetPosition(1) - lr.GetPosition(0)).normalized, lr.sharedMaterial.color)).ToArray();
    }

    static void Near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 1e-3f, expected + " != " + actual); }

    [Fact]
    public void MirrorReflectsTheRayWhichFollowsTheMirrorAndGoesWithTheHit()
    {
        // The mirror is at the origin, turned 45 degrees, and the source is at z -5. The forward
        // ray comes back along -x, and the reflected segment is the only one starting past z -1.
        var mirror = Face<LIOMirror>(Vector3.zero, 45);
        mirror.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 2, 0.1f);
        var source = Source(new Vector3(0, 0, -5));
        Player.Frames(3);

        var rays = Rays();
        Assert.Equal(2, rays.Length);
        var reflected = rays.Single(r => r.from.z > -1);
        Near(Vector3.left, reflected.dir);
        Assert.Equal(Color.white, reflected.color);

        // Turning the mirror to 30 degrees changes the reflected direction within two frames. It
        // matches Vector3.Reflect of +z about the mirror's back normal.
        mirror.transform.rotation = Quaternion.Euler(0, 30, 0);
        Player.Frames(2);
        Near(Vector3.Reflect(Vector3.forward, -mirror.transform.forward), Rays().Single(r => r.from.z > -1).dir);

        // With the source moved to x 5, its forward ray misses the mirror, so only one segment is
        // left.
        source.transform.position = new Vector3(5, 0, 0);
        Player.Frames(2);
        Assert.Single(Rays());
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void RefractionEnteringGlassFollowsSnellsLaw(bool lens)
    {
        Vector3 inward;
        if (lens)
        {
            // The sphere has radius 5 and centre (0,0,5). A ray at x 2.5 meets it where the sine
            // of incidence is 2.5/5 = 0.5, at z = 5 - 5·√3/2. inward runs from that hit point to
            // the centre.
            var sphere = Face<LIOLens>(Vector3.zero, 0).gameObject.AddComponent<SphereCollider>();
            sphere.GetComponent<LIOLens>().N2Coeff = 1.5f;
            sphere.radius = 5;
            sphere.center = new Vector3(0, 0, 5);
            Source(new Vector3(2.5f, 0, -5));
            inward = (new Vector3(0, 0, 5) - new Vector3(2.5f, 0, 5 - 5 * Mathf.Sqrt(3) / 2)).normalized;
        }
        else
        {
            // A face turned 30 degrees meets the forward ray at 30 degrees of incidence, whose
            // sine is also 0.5.
            var face = Face<LIOPrism>(Vector3.zero, 30);
            face.N2Coeff = 1.5f;
            face.PrismINOUTType = LIOPrism.PrismType.Out;
            face.gameObject.AddComponent<BoxCollider>().size = new Vector3(4, 4, 0.01f);
            Source(new Vector3(0, 0, -5));
            inward = face.transform.forward;
        }
        Player.Frames(3);

        var refracted = Rays().Single(r => r.from.z > -1).dir;
        // Snell's law with n2 1.5 gives sin r = 0.5/1.5, so r is about 19.47 degrees. It is
        // checked to one decimal place.
        Assert.Equal(Mathf.Asin(0.5f / 1.5f) * Mathf.Rad2Deg, Vector3.Angle(inward, refracted), 1);
    }

    [Fact]
    public void PrismGivesOneRayAWavelengthAndBendsVioletMost()
    {
        float[] waves = { 760, 600, 500, 400 };
        var entry = Face<LIOPrism>(Vector3.zero, 30);
        var exit = Face<LIOPrism>(new Vector3(0, 0, 2), -10);
        entry.PrismINOUTType = LIOPrism.PrismType.Out;
        foreach (var face in new[] { entry, exit })
        {
            face.N2Coeff = 1.5f;
            face.gameObject.AddComponent<MeshCollider>();
            // Both faces are thin boxes 4 by 4 scaled from the mesh collider. The entry face is
            // set to Out, and the exit face keeps the default type.
            face.transform.localScale = new Vector3(4, 4, 0.01f);
        }
        var source = Source(new Vector3(0, 0, -5), waves);
        Player.Frames(4);

        // Nine segments: the one incoming ray, four inside the prism and four leaving it, one for
        // each of the four wavelengths.
        Assert.Equal(1 + 4 + 4, Rays().Length);
        // The leaving rays are sorted from least to most bent. Their colours must follow the
        // wavelengths from 760 down to 400, so 400 bends most.
        var bentLeastFirst = Rays().Where(r => r.from.z > 1).OrderBy(r => Vector3.Angle(Vector3.forward, r.dir)).Select(r => r.color);
        Assert.Equal(waves.Select(w => source.WaveLengthToColor(w)), bentLeastFirst);
    }
}
