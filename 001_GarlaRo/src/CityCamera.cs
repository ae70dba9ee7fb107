/*
 * Extends the moving camera so each late update also pans foreground objects. Only when the
 * camera's x has changed does it refit every building wall and save the position to Settings.
 */
using UnityEngine;

public class CityCamera : MovingCamera
{
    #region Inspector

    public Transform[] foregroundObjects;

    public float panningForegroundCoef;

    public CityBuildingWall[] wallObjects;

    public float wallParallaxCoef;

    #endregion

    #region Members

    /// <summary>
    /// Starting at float.MinValue makes the first late update always count as a move.
    /// </summary>
    private float mLastPosX = float.MinValue;

    #endregion
	
	#region Methods

    public override void LateUpdate()
    {
        base.LateUpdate();

        MovePanningObjects(foregroundObjects, panningForegroundCoef);

        Vector3 transLocalPos = _trans.localPosition;

        if (Mathf.Approximately(transLocalPos.x, mLastPosX))
            return;
        mLastPosX = transLocalPos.x;

        foreach (CityBuildingWall wall in wallObjects)
            wall.OnCameraUpdatePosition(mLastPosX, wallParallaxCoef);

        Settings.CityCameraPosition = transLocalPos;
    }

    #endregion
}
