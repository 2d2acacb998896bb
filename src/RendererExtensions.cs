/*
 * Tests whether a renderer's world bounds box intersects a camera's view frustum planes.
 */
using UnityEngine;
    using System;

public static class RendererExtensions
{
    public static Boolean IsVisibleFrom(this Renderer renderer, Camera camera)
    {
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);
        return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
    }
}
