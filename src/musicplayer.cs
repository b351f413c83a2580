/*
 * Plays an MP3 through NAudio for a scene object. load turns the path field into a file under the
 * project's Source folder, reads it into memory and builds a WaveOut player. play, pause, stop and
 * the volume accessors act on that player only once it exists. Each frame, objects whose name
 * lacks "MusicButton" turn to face the active camera.
 */
using UnityEngine;
using NAudio;
using System.IO;
using NAudio.Wave;

public class MusicPlayer : MonoBehaviour {

   

    public bool is_onplay;

    

    private IWavePlayer iwavePlayer;
    private WaveStream waveStream;
    /// <summary>
    /// File name relative to the Source folder; load does nothing while it is empty.
    /// </summary>
    public string path = string.Empty;

    private WaveChannel32 waveChannel32;

    // Use this for initialization
    void Start () {
     

    }






    //---------    NADUIO  ----------------------

    void LoadMusic(string filename)
    {
        // This local path shadows the field, which holds only the file name.
        string path = all_project.btn_path + "/Source/" + filename;
        // The relative path is recorded before the existence check, so a missing file is still
        // registered.
        NeedJson.Instance.SetPathList(StartScript.GetUUID(gameObject), "Source/"+filename);


        if (File.Exists(path))
        {
            byte[] data;
            using (var fileStream = new FileStream(path, FileMode.Open))
            {
                data = new byte[(int)fileStream.Length];
                fileStream.Read(data, 0, data.Length);
            }

            LoadAudioFromData(data);
        }
        else
        {
            Debug.Log("没有MP3文件");
        }
        
    }
    bool LoadAudioFromData(byte[] data)
    {
       

        try
        {
            // Chain: memory stream, MP3 decoder, 32-bit channel, WaveOut; any failure logs and
            // returns false with the player left unset if WaveOut was not reached. A marker loaded
            // again first releases its earlier device and readers.
            if (iwavePlayer != null) { iwavePlayer.Dispose(); iwavePlayer = null; }
            if (waveChannel32 != null) { waveChannel32.Dispose(); }
            var mp3Stream = new MemoryStream(data);
            waveStream = new Mp3FileReader(mp3Stream);
            waveChannel32 = new WaveChannel32(waveStream);
            iwavePlayer = new WaveOut();
            iwavePlayer.Init(waveChannel32);
            return true;
        }
        catch (System.Exception ex)
        {

            Debug.LogWarning("Error! "+ex.Message);
        }
       

        return false;
    }


    // Update is called once per frame
    void Update()
    {

        // Objects named with "MusicButton" keep their rotation. Others face the top camera when it
        // is active, otherwise the camera held in fc.
        if (name.IndexOf("MusicButton") < 0)
        {
            if (lightCamera.IsTopCamera)
            {
                gameObject.transform.LookAt(lightCamera.tc.transform);
            }
            else
            {
                gameObject.transform.LookAt(lightCamera.fc.transform);
            }
        }
      
    }



   
    
   


    public void load()
    {
        
        if (path != string.Empty)
        {
            LoadMusic(path);
			//清除闲的没用的东西/
			Resources.UnloadUnusedAssets();

        }


    }
    public void play()
    {
		// The transport calls do nothing until a load has created the player.
		if (iwavePlayer != null) {
			iwavePlayer.Play ();
		}
       

    }

    public void pause()
    {

		if (iwavePlayer != null) {
			iwavePlayer.Pause ();
		}
		
	
    }
    public void stop()
    {

		if (iwavePlayer != null) {
			iwavePlayer.Stop ();
		}
		

    }
    public float GetVolume()
    {
		if (iwavePlayer != null) {
			return iwavePlayer.Volume;
		}
		// With no player, 0 is returned, so an unloaded marker reads the same as a silent one.
		return 0;
	}
		

    public void SetVolume(float volume)
    {
		if (iwavePlayer != null) {
			iwavePlayer.Volume = volume;
		}
      

    }






   

    void OnApplicationQuit()
    {
      
        // Releases the output device when the application quits.
        if (iwavePlayer != null)
        {
            iwavePlayer.Dispose();
            
        }

        
    }


}
