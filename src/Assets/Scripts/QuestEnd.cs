/*
 * Shows end-of-quest stats from the binary save file. Awake reads the win, loss and step counts
 * from fixed slots in that file. FixedUpdate then rewrites the text briefly, and loads the Title
 * scene when a QuestButton is clicked.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class QuestEnd : MonoBehaviour {

	public Camera cam;
	public MeshText winText;
	public int battlesWon;
	public int battlesLost;
	public int steps;

	public int temp;
	public int time;
	public byte tempByte;

	private static string path
	{
		get{ return Application.persistentDataPath + "/quest.sav"; }
	}

	private void Awake()
	{
		if (File.Exists(path))
		{
			using(FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
				{
					using(BinaryReader binaryReader = new BinaryReader(fileStream))
					{
						// Reads are positional: skipping 2, 14 and 3 ints (76 bytes) puts
						// battlesWon at offset 76, battlesLost at 80 and steps at 92; a shorter
						// file throws EndOfStreamException.
						temp = binaryReader.ReadInt32();
						
						temp = binaryReader.ReadInt32();
						
						for (int i=0; i<14; i++){
							temp = binaryReader.ReadInt32();
						}
						
						temp = binaryReader.ReadInt32();
						temp = binaryReader.ReadInt32();
						temp = binaryReader.ReadInt32();
						
						battlesWon = binaryReader.ReadInt32();
						battlesLost = binaryReader.ReadInt32();
						temp = binaryReader.ReadInt32();
						temp = binaryReader.ReadInt32();
						steps = binaryReader.ReadInt32();
						temp = binaryReader.ReadInt32();
						temp = binaryReader.ReadInt32();
						temp = binaryReader.ReadInt32();
						temp = binaryReader.ReadInt32();
					}
				}
			// Shows one more victory than stored, e.g. a stored 4 displays "5 victories".
			winText.Write(""+(battlesWon+1)+" victories|"+battlesLost+" defeats|"+steps+" steps taken", 1);
		} else {
			winText.Write("error getting win stats.|um... well good job anyway.", 1);
		}
	}

	private void FixedUpdate()
	{
		// For the first 20 ticks, the Awake text is written again each tick.
		if (time<20 && File.Exists(path)) winText.Write(""+(battlesWon+1)+" victories|"+battlesLost+" defeats|"+steps+" steps taken", 1);
		time++;
		if (time>10 && Input.GetMouseButton(0)){
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			// Every collider within 100 units is hit, so a QuestButton anywhere on the ray loads
			// Title.
			RaycastHit[] hits = Physics.RaycastAll(ray, 100.0F);    
			foreach(RaycastHit hit in hits){
				QuestButton qb = hit.collider.GetComponent<QuestButton>();
				if (qb != null) {
					SceneManager.LoadScene("Title");
				}
			}
		}
	}
}
