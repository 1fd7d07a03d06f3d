// Stand-in for the iOS video encoder iVidCapPro (global namespace): plain; only its type and status codes are named by the app.
using UnityEngine;

public class iVidCapPro : MonoBehaviour
{
    public enum SessionStatusCode { OK, Failed }
}
