/*
 * Fits a perspective camera to the screen's aspect once, in Start. Its field of view is scaled so
 * it keeps the width that FOVMin gives at 16:9, then clamped between FOVMin and FOVMax. Its Y
 * position is blended between the two configured heights in step with that field of view.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraAutoAdjust : MonoBehaviour
{
    [Header("Reference screen size (HD Landscape)")]
    public Vector2     ReferenceScreenSize;
    
    [Header("Minimal Field of View (y axis): used for hd aspect (reference aspect)")]
    public float       FOVMin;
    [Header("Maximal Field of View (y axis): used for 4:3 tablet aspect")]
    public float       FOVMax;

    [Header("Minimal camera position Y: used for hd aspect (reference aspect)")]
    public float       CameraPositionYMin;
    [Header("Maximal camera position Y: used for 4:3 tablet aspect")]
    public float       CameraPositionYMax;

    private Camera camera;
    private float       aspectCurrent;

    private void Start()
    {
        camera = GetComponent<Camera>();
        CameraAdjust();
    }
    
    private void Update()
    {
               
    }

    private void CameraAdjust()
    {
        aspectCurrent = camera.aspect;

        // 16 : 9
        float aspectReference = 1.7777778f;

        // based on horisontal screen width
        float width = FOVMin * aspectReference;
        // For example, with FOVMin 40 on a 4:3 screen, width is 71.1 and the field of view becomes
        // 53.3 before clamping. Screens wider than 16:9 fall below FOVMin and get clamped back up
        // to it.
        float fovAdjust = width / aspectCurrent;
        fovAdjust = System.Math.Max(System.Math.Min(fovAdjust, FOVMax), FOVMin);
        camera.fieldOfView = fovAdjust;

        // adust position
        float t = (fovAdjust - FOVMin) / (FOVMax - FOVMin);
        // When t is 0, at FOVMin, the camera gets CameraPositionYMin, and when t is 1, at FOVMax,
        // it gets CameraPositionYMax.
        float cameraPositionY = CameraPositionYMax * t + CameraPositionYMin * (1.0f - t);
        Vector3 position = camera.gameObject.transform.position;
        position.y = cameraPositionY;
        camera.gameObject.transform.position = position;
    }
}
