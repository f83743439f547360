/*
 * An empty MonoBehaviour that adds no behaviour of its own.
 */
using UnityEngine;

namespace Sydelio.Common
{
    internal class FakeAdsComponent : MonoBehaviour
    {
    }
}
