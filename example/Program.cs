// The start: the host's part for one level. It registers level 2, loads it, presses the on-screen
// accelerate button, rides, sends the finish trigger to the flag and prints what the game did.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

Host.Reset();
Host.Register(2, "Stage2", Level.Build);
SceneManager.LoadScene(2);
Host.Run(0.5f);
Console.WriteLine("level ready, accelerate button shown: " + (GameObject.Find("accelerateBtn") != null));
GameObject.Find("accelerateBtn").GetComponent<ControlButtonScriptNew>().OnPointerDown(new PointerEventData());
Host.Run(3f);
Console.WriteLine("riding: rear wheel spin " + GameObject.Find("RearWheel").GetComponent<Rigidbody>().angularVelocity.magnitude + " rad/s, dirt " + (GameObject.Find("Dirt").GetComponent<ParticleSystem>().isPlaying ? "flying" : "still"));
GameObject.Find("Flag").SendMessage("OnTriggerEnter", GameObject.Find("Vincent Ragdoll").GetComponent<BoxCollider>());
Host.Run(1f);
Console.WriteLine("timer: " + GameObject.Find("Timer").GetComponent<Text>().text);
Console.WriteLine("saved: Stage2 = " + PlayerPrefs.GetInt("Stage2") + ", highestLevel = " + PlayerPrefs.GetInt("highestLevel"));
Console.WriteLine("popup shown: " + (GameObject.Find("ClearPopup") != null ? "stage cleared" : GameObject.Find("FellPopup") != null ? "fell" : "none"));
Console.WriteLine("exceptions logged: " + Host.Log.Count(line => line.StartsWith("Exception")));
