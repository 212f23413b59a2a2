/*
 * Tests a JSON round trip through PlayerPrefs with Newtonsoft JSON. Start only reads key "ttt",
 * deserializes it into MyObj3 and logs the raw string and the result. Save writes a fresh MyObj3
 * under that key but is not called in this class.
 */
using Newtonsoft.Json;
using UnityEngine;

public class JsonTest : MonoBehaviour
{
    void Start()
    {
        Read();
    }

    void Save()
    {
        MyObj3 t = new MyObj3();
        var s = JsonConvert.SerializeObject(t);
        Debug.Log("Old= " + t + " -> oldJson = " + s);

        PlayerPrefs.SetString("ttt", s);
    }

    void Read()
    {
        var s5 = PlayerPrefs.GetString("ttt");
        Debug.Log("read= " + s5);

        MyObj3 t5 = JsonConvert.DeserializeObject<MyObj3>(s5);

        Debug.Log("Read val = " + t5);
    }

    public class MyObj1
    {
        public MyObj1()
        {
            val1 = "val1";
        }

        public override string ToString()
        {
            return string.Format("[MyObj1: val1={0}]", val1);
        }

        public string val1 { get; set; }
    }

    public class MyObj2
    {
        public MyObj2()
        {
            val2 = "val2";
        }

        public override string ToString()
        {
            return string.Format("[MyObj2: val2={0}]", val2);
        }

        public string val2 { get; set; }
    }

    public class MyObj3
    {
        /// <summary>
        /// Json.NET runs this constructor before filling properties, so a value missing from the
        /// JSON keeps these defaults.
        /// </summary>
        public MyObj3()
        {
            val3 = "val3";
            obj1 = new MyObj1();
            obj2 = new MyObj2();
        }

        public override string ToString()
        {
            return string.Format("[MyObj3: val3={0}, obj1={1}, obj1={2}]", val3, obj1, obj2);
        }

        public string val3 { get; set; }

        public MyObj1 obj1 { get; set; }

        public MyObj2 obj2 { get; set; }
    }
}
