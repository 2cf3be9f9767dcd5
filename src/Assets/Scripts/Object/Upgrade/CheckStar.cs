/*
 * Shows the first _count star sprites and hides the rest of the array.
 */
using UnityEngine;

public class CheckStar : MonoBehaviour
{
    #region member obejct value .
    [SerializeField]
    private UISprite[]                              vStarSprite;
    #endregion
    #region member value .
    #endregion

    public void onParser(int _count)
    {
        for( int i = 0 ; i < vStarSprite.Length ; ++i )
        {
            vStarSprite[i].gameObject.SetActive(false);
        }

        // _count must lie between 0 and vStarSprite.Length. A larger value throws
        // IndexOutOfRangeException; zero or a negative value leaves every star hidden.
        for( int i = 0 ; i < _count ; ++i )
        {
            vStarSprite[i].gameObject.SetActive(true);
        }
    }
}
