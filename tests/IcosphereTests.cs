/*
 * Builds icospheres of radius 2.5 with 0, 1 and 2 subdivisions, expecting 12/20, 42/80 and 162/320
 * vertices/triangles (each step quadruples the triangles), with every vertex on the sphere to
 * within 1e-4.
 */
using CapturePanorama;
using UnityEngine;
using Xunit;

public class IcosphereTests
{
    [Fact]
    public void BuildIcosphere_SplitsEachTriangleIntoFourOnTheSphere()
    {
        foreach (var (iterations, vertices, triangles) in new[] { (0, 12, 20), (1, 42, 80), (2, 162, 320) })
        {
            Mesh mesh = Icosphere.BuildIcosphere(2.5f, iterations);
            Assert.Equal(vertices, mesh.vertices.Length);
            Assert.Equal(triangles * 3, mesh.triangles.Length);
            foreach (Vector3 v in mesh.vertices)
                Assert.InRange(v.magnitude, 2.4999f, 2.5001f);
        }
    }
}
