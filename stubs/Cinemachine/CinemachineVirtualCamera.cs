// Stand-in for Cinemachine's CinemachineVirtualCamera: a camera placement that takes over the view
// while its GameObject is active (nothing is rendered here).
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
    }
}
