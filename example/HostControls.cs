using System.Reflection;
using UnityEngine;

// The host's stand-in for a uGUI Button's click event: `tap` sends receiver's
// MessageReceiverFromButton(value), as the button's inspector-set event would.
public class HostButton : MonoBehaviour
{
	public MonoBehaviour receiver;
	public int value;
}

// The host's stand-in for a uGUI Slider's value-changed event: `slider` sends receiver's SliderValueChanged(id).
public class HostSlider : MonoBehaviour
{
	public MonoBehaviour receiver;
	public int id;
}

// Small builders used by the prefabs and the scenes.
static class Make
{
	// A GameObject, parented to parent (local position) or a root (world position).
	public static GameObject Obj(string name, GameObject parent, Vector3 pos, string tag = null, int layer = 0)
	{
		GameObject go = new GameObject(name);
		if (tag != null) go.tag = tag;
		go.layer = layer;
		if (parent != null) {
			go.transform.SetParent(parent.transform, false);
			go.transform.localPosition = pos;
		} else {
			go.transform.position = pos;
		}
		return go;
	}

	public static GameObject Obj(string name, GameObject parent = null, string tag = null)
	{
		return Obj(name, parent, Vector3.zero, tag);
	}

	// The object at path under root, making the missing ones on the way.
	public static GameObject Node(GameObject root, string path)
	{
		GameObject cur = root;
		foreach (string part in path.Split('/')) {
			Transform t = cur.transform.Find(part);
			cur = t != null ? t.gameObject : Obj(part, cur);
		}
		return cur;
	}

	public static UnityEngine.UI.Text Txt(GameObject root, string path)
	{
		return Node(root, path).AddComponent<UnityEngine.UI.Text>();
	}

	public static UnityEngine.UI.Image Img(GameObject root, string path)
	{
		return Node(root, path).AddComponent<UnityEngine.UI.Image>();
	}

	public static GameObject Btn(GameObject root, string path, MonoBehaviour receiver, int value)
	{
		GameObject go = Node(root, path);
		HostButton b = go.AddComponent<HostButton>();
		b.receiver = receiver;
		b.value = value;
		return go;
	}

	public static GameObject Sld(GameObject root, string path, MonoBehaviour receiver, int id)
	{
		GameObject go = Node(root, path);
		go.AddComponent<UnityEngine.UI.Slider>();
		HostSlider s = go.AddComponent<HostSlider>();
		s.receiver = receiver;
		s.id = id;
		return go;
	}

	public static Renderer Rend(GameObject go, string material)
	{
		Renderer r = go.AddComponent<Renderer>();
		r.sharedMaterial = new Material { name = material };
		return r;
	}

	public static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
	{
		BoxCollider c = go.AddComponent<BoxCollider>();
		c.size = size;
		c.isTrigger = trigger;
		return c;
	}

	// Inspector-set assets: every empty public asset field (textures, sprites, clips, skins) gets a
	// blank placeholder named after the field.
	public static T Fill<T>(T script) where T : MonoBehaviour
	{
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			if (f.IsNotSerialized || f.IsDefined(typeof(HideInInspector)) || f.GetValue(script) != null) continue;
			Object a = null;
			if (f.FieldType == typeof(Texture) || f.FieldType == typeof(Texture2D)) a = new Texture2D();
			else if (f.FieldType == typeof(Sprite)) a = new Sprite();
			else if (f.FieldType == typeof(AudioClip)) a = new AudioClip();
			else if (f.FieldType == typeof(GUISkin)) a = new GUISkin();
			if (a == null) continue;
			a.name = f.Name;
			f.SetValue(script, a);
		}
		return script;
	}
}
