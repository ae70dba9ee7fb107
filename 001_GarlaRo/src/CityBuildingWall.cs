/*
 * Fakes a building's side wall. Awake measures the front sprite's centre and edges, and each
 * camera update puts the wall on the front edge nearer the camera. The wall is stretched by how
 * far the camera is past that edge and mirrored on the left side.
 */
using UnityEngine;

[RequireComponent(typeof(tk2dBaseSprite))]
public class CityBuildingWall : MonoBehaviour
{
    #region Constant Data
    private const float FLOAT_ERROR_MARGIN = 0.98f;
    #endregion
    
    #region Inspector
    public tk2dBaseSprite buildingFront;
    #endregion

    #region Members

    private float _centerPosX;
    private float _wallPosLeftX;
    private float _wallPosRightX;
    private float _wallHalfWidth;
    private float _frontHalfWidth;
    private Transform _trans;
    #endregion
    
    #region Methods

    void Awake()
    {
        _trans = transform;

        tk2dBaseSprite wall = GetComponent<tk2dBaseSprite>();

        Bounds frontBounds = buildingFront.GetCurrentSpriteDef().GetBounds();
        // Measured in the parent's local space: the sprite bounds centre shifted by the front's
        // local x.
        _centerPosX = frontBounds.center.x + buildingFront.transform.localPosition.x;
        _frontHalfWidth = frontBounds.size.x * 0.5f;

        _wallPosLeftX = _centerPosX - _frontHalfWidth;
        _wallPosRightX = _centerPosX + _frontHalfWidth;
        // Shrinking the half width to 98% makes the placed wall overlap the front's edge by 1% of
        // its scaled width.
        _wallHalfWidth = wall.GetCurrentSpriteDef().GetBounds().size.x * 0.5f * FLOAT_ERROR_MARGIN;
    }

    public void OnCameraUpdatePosition(float a_xPos, float a_parallaxCoef)
    {
        Vector3 localPos = _trans.localPosition;
        localPos.x = a_xPos < _centerPosX ? _wallPosLeftX : _wallPosRightX;

        Vector3 localScale = _trans.localScale;
        // Example: centre 0, front half width 2, camera x 5, coefficient 0.5 gives offset 5 - 2 =
        // 3 and scale 6; inside the front's width the scale is 0.
        var scaleOffset = Mathf.Abs(a_xPos - _centerPosX);
        scaleOffset = Mathf.Max(scaleOffset - _frontHalfWidth, 0.0f);
        localScale.x = scaleOffset / a_parallaxCoef;
        if (a_xPos < _centerPosX)
        {
            // Negative scale mirrors the wall, and the offset below then moves its centre left of
            // the edge.
            localScale.x = -localScale.x;
        }
        // Moving the centre by the scaled half width keeps the wall's inner edge at the front's
        // edge.
        localPos.x += localScale.x * _wallHalfWidth;

        _trans.localPosition = localPos;
        _trans.localScale = localScale;
    }

    #endregion
}
