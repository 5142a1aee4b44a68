/*
 * Declares an empty MonoBehaviour in the OBLELOR namespace, with no behaviour.
 */
using UnityEngine;

namespace OBLELOR
{
    public class GoogleAdsUtil : MonoBehaviour
    {

    }
}
