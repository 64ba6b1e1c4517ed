using UnityEngine;

public class Test : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Debug.Log( JsonUtility.ToJson( new ChatData("GM","버그수정중" ) ) );
    }

    // Update is called once per frame
    void Update()
    {

    }
}
