// Stand-in for the cakeslice Outline effect (an asset-store plug-in that draws an outline around a
// sprite): a component with no behaviour of its own that the game enables and disables.
using UnityEngine;

namespace cakeslice
{
    public class Outline : MonoBehaviour
    {
    }
}
