/*
 * Spine-based animator type for the logo that adds no members to its base.
 */
using UnityEngine;

public class LogoAnimator : roata.BasicSpine
{
    #region member object value .
    #endregion

    #region member value .
    #endregion
}
