using UnityEngine;

public class LogoAnimator : BasicSpine
{
    #region member object value .
    #endregion

    #region member value .
    #endregion
}
