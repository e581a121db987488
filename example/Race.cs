/*
 * Builds a race scene in the stub engine and replays a scenario file against it, printing what
 * each line shows. Main calls Build once and then feeds every line that is not a comment to Play.
 * Play turns a line into frames, trigger or collision messages, held keys, clicks, reflected field
 * reads and writes, or PlayerPrefs access. After a wait it returns the state that Shown reads off
 * Engine. Build wires each script's public fields by hand, and the object names it gives are the
 * names that scenario lines and tests pass to GameObject.Find.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: builds the race scene as the scene file would hold it, then plays a
/// scenario, one host event a line (see README.md).
/// </summary>
public static class Race
{
	/// <summary>
	/// One scenario frame in seconds: "wait 2.5" runs Math.Round(2.5/0.05) = 50 frames, and a wait
	/// under half a frame runs none.
	/// </summary>
	public const float frameTime=0.05f;
	const BindingFlags anyMember=BindingFlags.Public|BindingFlags.NonPublic|BindingFlags.Instance|BindingFlags.Static;

	public static void Main(string[] args)
	{
		Build();
		foreach(string line in File.ReadAllLines(args[0]))
		{
			// A line starting with # is echoed unchanged rather than played, so scenario comments
			// also appear in the output.
			string shown=line.StartsWith("#") ? line : Play(line);
			if(shown!=null)
				Console.WriteLine(shown);
		}
	}

	public static void Build()
	{
		// Reset comes first because GameObject's constructor appends to Engine.objects, so a
		// second Build would otherwise add a second scene beside the first.
		Engine.Reset();
		GameObject manager=new GameObject("GameManager");
		LapTimer timer=manager.AddComponent<LapTimer>();
		// Only the names matter: GUI.DrawTexture records a texture's name, which Shown prints, so
		// the countdown appears as light1 to light4.
		timer.signalTexture1=new Texture{name="light1"};
		timer.signalTexture2=new Texture{name="light2"};
		timer.signalTexture3=new Texture{name="light3"};
		timer.signalTexture4=new Texture{name="light4"};
		GameObject hud=new GameObject("HUD",typeof(Canvas));
		timer.game_UI_Canvas=hud.GetComponent<Canvas>();
		timer.gameTime=Child(hud,"gameTime").AddComponent<Text>();
		timer.playerPos=Child(hud,"playerPos").AddComponent<Text>();
		timer.rankTxt1=Child(hud,"rankTxt1").AddComponent<Text>();
		timer.rankTxt2=Child(hud,"rankTxt2").AddComponent<Text>();
		timer.rankTxt3=Child(hud,"rankTxt3").AddComponent<Text>();
		timer.rankTxt4=Child(hud,"rankTxt4").AddComponent<Text>();
		timer.bikeSpeed=Child(hud,"bikeSpeed").AddComponent<Text>();
		GameObject panel=new GameObject("ResultPanel",typeof(RectTransform));
		// Inactive from the start, so GameObject.Find cannot see it, and Shown reports the panel
		// only once a script activates it.
		panel.SetActive(false);
		timer.panel=(RectTransform)panel.transform;

		GameObject player=Body("Player","Player");
		timer.bike=player;
		Finish_Line line=player.AddComponent<Finish_Line>();
		line.notificationMassage=new GameObject("Notification",typeof(GUIText)).GetComponent<GUIText>();
		line.wrongMassage=new GameObject("WrongWay",typeof(GUIText)).GetComponent<GUIText>();
		CarControleScript control=player.AddComponent<CarControleScript>();
		control.wheelRL=Child(player,"wheelRL").AddComponent<WheelCollider>();
		control.wheelRR=Child(player,"wheelRR").AddComponent<WheelCollider>();
		player.AddComponent<CarControleNitro>();
		// The brake button spans x 20 to 140 and y 560 to 680, so "click 60 600" lands inside it.
		Child(player,"Touch").AddComponent<TochScript>().buttonBrake=new Rect(20,560,120,120);

		// A loop of three waypoints after the group itself, which stands at the origin.
		GameObject path=new GameObject("Path");
		Child(path,"waypoint1").transform.position=new Vector3(0,0,100);
		Child(path,"waypoint2").transform.position=new Vector3(100,0,100);
		Child(path,"waypoint3").transform.position=new Vector3(100,0,0);
		string[] racers={"John","Peter","Aron"};
		for(int i=1;i<=3;i++)
		{
			GameObject car=Body(racers[i-1],"Quad-"+i);
			// Places the cars side by side at x -5, 0 and 5, z -40; Peter is the one at (0,0,-40).
			car.transform.position=new Vector3(i*5-10,0,-40);
			car.AddComponent<AudioSource>();
			AICarScript ai=car.AddComponent<AICarScript>();
			ai.isControll=true;
			ai.pathGroup=path.transform;
			ai.wheelFL=Child(car,"wheelFL").AddComponent<WheelCollider>();
			ai.wheelFR=Child(car,"wheelFR").AddComponent<WheelCollider>();
			ai.wheelRL=Child(car,"wheelRL").AddComponent<WheelCollider>();
			ai.wheelRR=Child(car,"wheelRR").AddComponent<WheelCollider>();
			ai.wheelRL.radius=0.4f;
			ai.gearRatio=new int[]{50,100,150,200,250};
			ai.breakingMesh=Child(car,"breakLight").AddComponent<Renderer>();
			ai.activeBreakLight=new Material{name="activeBreakLight"};
			for(int p=1;p<=4;p++)
				Child(car,"partical"+p).AddComponent<ParticleEmitter>();
			Child(car,"driverCollider"+i).AddComponent<Collider>();
		}

		new GameObject("Start",typeof(Collider));
		GameObject checkPoints=new GameObject("CheckPoints");
		for(int i=1;i<=3;i++)
			Child(checkPoints,""+i,"CheckPoint").AddComponent<Collider>();
		// The initializer sets the tag after the constructor has added both finish scripts; they
		// share this object, so each gets every message sent to FinishLine.
		GameObject finish=new GameObject("FinishLine",typeof(Collider),typeof(OnFinishSaveTime),typeof(FinishLine_B)){tag="Finish"};
		GameObject markers=new GameObject("Markers");
		for(int i=1;i<=54;i++)
			Child(markers,""+i,"wrongpathcheck").AddComponent<Collider>();
		new GameObject("Bridge",typeof(Collider),typeof(BridgeCollider));
		new GameObject("Mud",typeof(Collider),typeof(AvoidMudEffect));
	}

	static GameObject Child(GameObject parent,string name,string tag="Untagged")
	{
		GameObject child=new GameObject(name){tag=tag};
		child.transform.parent=parent.transform;
		return child;
	}

	static GameObject Body(string name,string tag)
	{
		return new GameObject(name,typeof(Rigidbody),typeof(Collider)){tag=tag};
	}

	/// <summary>
	/// Plays one scenario line; gives what it prints, or null.
	/// </summary>
	public static string Play(string line)
	{
		// Text after # is dropped, and runs of spaces give no empty words, so "wait 1  # note"
		// plays as wait 1.
		string[] w=line.Split('#')[0].Split(' ',StringSplitOptions.RemoveEmptyEntries);
		if(w.Length==0)
			return null;
		switch(w[0])
		{
			case "wait":
				// The frame count is the wait rounded to whole frames: "wait 0.3" gives 6 frames
				// and "wait 7.5" gives 150.
				for(int i=(int)Math.Round(float.Parse(w[1],CultureInfo.InvariantCulture)/frameTime);i>0;i--)
				{
					Engine.Step(frameTime);
					// A click counts for one frame only, while a key added before the wait stays
					// held through all its frames and is dropped when the wait ends.
					Engine.click=null;
				}
				Engine.keys.Clear();
				return Shown();
			case "enter":
			case "stay":
			case "exit":
				string message="OnTrigger"+char.ToUpper(w[0][0])+w[0].Substring(1);
				// Both sides get the message, each with the other's Collider; a name may be a path
				// such as Peter/driverCollider2.
				Engine.Send(GameObject.Find(w[1]),message,GameObject.Find(w[2]).GetComponent<Collider>());
				Engine.Send(GameObject.Find(w[2]),message,GameObject.Find(w[1]).GetComponent<Collider>());
				return null;
			case "hit":
				Engine.Send(GameObject.Find(w[1]),"OnCollisionEnter",new Collision{gameObject=GameObject.Find(w[2])});
				Engine.Send(GameObject.Find(w[2]),"OnCollisionEnter",new Collision{gameObject=GameObject.Find(w[1])});
				return null;
			case "key":
				Engine.keys.Add(Enum.Parse<KeyCode>(w[1]));
				return null;
			case "click":
				Engine.click=new Vector3(float.Parse(w[1]),float.Parse(w[2]),0);
				return null;
			case "set":
			case "show":
				// A path such as AICarScript.wheelRL.rpm: the first part names a component type on
				// the object, the middle parts are walked with Value, and the last is read or
				// written.
				string[] names=w[2].Split('.');
				object owner=GameObject.Find(w[1]).GetComponent(names[0]);
				for(int i=1;i<names.Length-1;i++)
					owner=Value(owner,names[i]);
				if(w[0]=="show")
					return w[1]+" "+w[2]+" = "+Convert.ToString(Value(owner,names[names.Length-1]),CultureInfo.InvariantCulture);
				// Writing needs a field as the last part; properties can be walked through or
				// shown, but not set.
				FieldInfo field=owner.GetType().GetField(names[names.Length-1],anyMember);
				string text=string.Join(" ",w.Skip(3));
				// A Vector3 is read as "x,y,z"; other types go through Convert.ChangeType, so
				// "true", "2" or "John" fit bool, int and string fields.
				field.SetValue(owner,field.FieldType==typeof(Vector3) ? Vector(text) : Convert.ChangeType(text,field.FieldType,CultureInfo.InvariantCulture));
				return null;
			case "pref":
				if(w.Length==2)
					return "pref "+w[1]+" = "+(PlayerPrefs.values.TryGetValue(w[1],out object kept) ? kept : "(none)");
				// A value that parses as an int is stored as one; anything else, such as True, is
				// stored as a string, which GetInt then does not see.
				if(int.TryParse(w[2],out int number))
					PlayerPrefs.SetInt(w[1],number);
				else
					PlayerPrefs.SetString(w[1],w[2]);
				return null;
		}
		throw new ArgumentException("unknown scenario line: "+line);
	}

	static object Value(object owner,string name)
	{
		FieldInfo field=owner.GetType().GetField(name,anyMember);
		// A field wins over a property of the same name; a name that is neither gives a null
		// property and throws.
		return field!=null ? field.GetValue(owner) : owner.GetType().GetProperty(name,anyMember).GetValue(owner);
	}

	static Vector3 Vector(string text)
	{
		float[] v=text.Split(',').Select(n => float.Parse(n,CultureInfo.InvariantCulture)).ToArray();
		return new Vector3(v[0],v[1],v[2]);
	}

	// The time, the textures drawn in the last frame, the visible texts and the result panel.
	static string Shown()
	{
		// The time has two decimals, then come the textures drawn in the last frame's OnGUI, then
		// the visible texts, each section after a bar; "| |" means nothing was drawn and no text
		// was shown.
		StringBuilder shown=new StringBuilder(Engine.now.ToString("0.00",CultureInfo.InvariantCulture)+"s |");
		foreach(string texture in Engine.drawn)
			shown.Append(" "+texture);
		shown.Append(" |");
		foreach(GameObject o in Engine.objects)
		{
			Text text=o.GetComponent<Text>();
			GUIText guiText=o.GetComponent<GUIText>();
			// A GUIText counts whenever its object is active; a Text also needs the Canvas on its
			// root object to be enabled.
			bool visible=o.activeInHierarchy && (guiText || text && text.transform.root.gameObject.GetComponent<Canvas>().enabled);
			string content=guiText ? guiText.text : text ? text.text : "";
			if(visible && content!="")
				shown.Append(" "+o.name+" \""+content+"\"");
		}
		return shown+(GameObject.Find("ResultPanel") ? " | result panel shown" : "");
	}
}
