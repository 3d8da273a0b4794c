/*
 * Inspector button that writes the MD5 sum of input, computed by SollerioCrypto.Md5Sum, into
 * output.
 */
using AdvancedInspector;
using UnityEngine;

public class TestMD5 : MonoBehaviour
{
    [TextArea(5,10)]
    public string input;
    [TextArea(5,10)]
    public string output;
    [Inspect]
    public void TestHash()
    {
        SollerioCrypto crypto = new SollerioCrypto();
        output = crypto.Md5Sum(input);
    }
}
