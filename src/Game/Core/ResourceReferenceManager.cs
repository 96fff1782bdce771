using UnityEngine;
using System.Collections.Generic;
using Common.Util;
using Helpers;

namespace Game.Core
{
  /**
   * Why ?
   * Some assets like shaders need to have a hard reference to prevent it from being 
   * unloaded with "Resource.UnloadUnusedAssets".
   * 
   * Shaders are needed right at the start to give a smooth start experience.
   * Yet they are not needed by all levels.
   * 
   * 
   * Therefore our strategy is to create a list of essential shaders/assets at the start
   * and load them constantly over the first couple of milliseconds.
   * 
   * When a level asks for a shader, we just get it from the pre-loaded assets
   * and we keep a hard reference until it's freed.
   * 
   */
  
  /**
Basic idea:
  -have a list of essential asset
  -load them
  -keep hard reference until they are no longer used
   */
  public partial class ResourceReferenceManager
  {
    /// <summary>
    /// Hard references that keep assets from being unloaded. As a set, tracking an object twice
    /// keeps one entry, and one UntrackObject releases it.
    /// </summary>
    protected HashSet<Object> loadedObjects;
    /// <summary>
    /// Names already found and warmed. EnqueueShader skips these.
    /// </summary>
    protected HashSet<string> processedShaderNames;
    /// <summary>
    /// First-in first-out queue. WarmupWithinTime always takes from the front.
    /// </summary>
    protected LinkedList<string> pendingShaderNames;

    public ResourceReferenceManager()
    {
      loadedObjects = new HashSet<Object>();
      processedShaderNames = new HashSet<string>();
      pendingShaderNames = new LinkedList<string>();

      // Essential shaders are queued at construction, in this order, so they load before anything
      // queued later.
      pendingShaderNames.AddLast(StringTable.GetString2(74110));
      pendingShaderNames.AddLast(StringTable.GetString2(74157));
      pendingShaderNames.AddLast(StringTable.GetString2(74210));
      pendingShaderNames.AddLast(StringTable.GetString2(74257));
      pendingShaderNames.AddLast(StringTable.GetString2(41853));
      pendingShaderNames.AddLast(StringTable.GetString2(74346));
      pendingShaderNames.AddLast(StringTable.GetString2(74391));
      pendingShaderNames.AddLast(StringTable.GetString2(18868));
      pendingShaderNames.AddLast(StringTable.GetString2(74416));
      pendingShaderNames.AddLast(StringTable.GetString2(74483));
      pendingShaderNames.AddLast(StringTable.GetString2(41938));
      pendingShaderNames.AddLast(StringTable.GetString2(41140));
      pendingShaderNames.AddLast(StringTable.GetString2(74594));
      pendingShaderNames.AddLast(StringTable.GetString2(74667));
      pendingShaderNames.AddLast(StringTable.GetString2(74706));
      pendingShaderNames.AddLast(StringTable.GetString2(74757));
      pendingShaderNames.AddLast(StringTable.GetString2(41919));
      pendingShaderNames.AddLast(StringTable.GetString2(41967));
      pendingShaderNames.AddLast(StringTable.GetString2(42000));
      pendingShaderNames.AddLast(StringTable.GetString2(74794));
      pendingShaderNames.AddLast(StringTable.GetString2(74849));
      pendingShaderNames.AddLast(StringTable.GetString2(74890));
      pendingShaderNames.AddLast(StringTable.GetString2(74925));
      pendingShaderNames.AddLast(StringTable.GetString2(74972));
      pendingShaderNames.AddLast(StringTable.GetString2(75001));
      pendingShaderNames.AddLast(StringTable.GetString2(55321));
      pendingShaderNames.AddLast(StringTable.GetString2(41868));
      pendingShaderNames.AddLast(StringTable.GetString2(42045));
      pendingShaderNames.AddLast(StringTable.GetString2(55049));
      pendingShaderNames.AddLast(StringTable.GetString2(75064));

    }


    /**
     * On some platforms, you cannot reload the garbage collected textures whilst they are in view.
     */
    public void TrackObject(Object obj)
    {
      loadedObjects.Add(obj);
    }

    public void UntrackObject(Object obj)
    {
      loadedObjects.Remove(obj);
    }

    /**
     * Basically, puts it in the last position.
     */
    public void EnqueueShader(string path)
    {
      // A name that is already processed or already pending is ignored, so the queue never holds
      // duplicates.
      if (!processedShaderNames.Contains(path))
      {
        if (!pendingShaderNames.Contains(path))
        {
          pendingShaderNames.AddLast(path);
        }
      }
    }

    /**
     * Queues a list of assets for loading
     */
    public void EnqueueShaders(string[] paths)
    {
      foreach (string path in paths)
      {
        EnqueueShader(path);
      }
    }

    /// <summary>
    /// Loads up to qtyPerFrame shaders per pass, then warms. The time budget is checked only
    /// between passes, so the last pass can overrun it. If seconds is zero or less, nothing loads.
    /// </summary>
    public void WarmupWithinTime(float seconds, int qtyPerFrame = 1)
    {
      float startTime = Time.realtimeSinceStartup;
      int nbShaders = 0;
  
      while (Time.realtimeSinceStartup < startTime + seconds)
      {
        if (pendingShaderNames.Count == 0)
        {
          break;
        }
        
        for (int i = 0; i < qtyPerFrame; i ++)
        {
          // first check if we still have any, and take the first.
          if (pendingShaderNames.Count == 0)
          {
            break;
          }
          nbShaders++;
          string assetName = pendingShaderNames.First.Value;
    
          // remove it from the pending list!
          pendingShaderNames.RemoveFirst();
          
          // first find it.
          Shader thisShader = Shader.Find(assetName);
          if (thisShader == null)
          {
            // A missing shader is dropped from the queue and not marked processed, so it can be
            // enqueued again. It still counts in nbShaders, so the logged total counts attempts.
            Logger.LogWarning("Could not File Shader: " + assetName, LoggerCategory.NO_CATEGORY);
            continue;
          }
          else
          {
            processedShaderNames.Add(assetName);
            
            // then add    "hard reference" it
            TrackObject(thisShader);

            Logger.Log(string.Format("Loaded Shader {0} in {1}s", assetName, Time.realtimeSinceStartup - startTime),
            LoggerCategory.LOADING);
          }
        }
      
        // Runs after every pass, not once at the end.
        Shader.WarmupAllShaders();
      }
      
      Logger.Log(string.Format("Loaded Total of {0} shaders in {1}. Time Allowed: {2} ", nbShaders, Time.realtimeSinceStartup - startTime, seconds), 
      LoggerCategory.LOADING);
    }

    /// <summary>
    /// Drains the whole queue with no time limit. Found shaders go to MatchArrayWithSingleShader
    /// rather than TrackObject.
    /// </summary>
    public void WarmupAllPending()
    {
      // Sized to the full queue. i only advances on found shaders, so trailing slots stay null
      // when some names are missing.
      Shader[] shaders = new Shader[pendingShaderNames.Count];
      int i = 0; 
      foreach (string assetName in pendingShaderNames)
      {
        // read in the shader:
        Shader thisShader = Shader.Find(assetName);
        if (thisShader == null)
        {
          Logger.LogWarning("Could not File Shader: " + assetName, LoggerCategory.NO_CATEGORY);
          continue;
        }
        else
        {
          // do your magic!
          shaders[i] = thisShader;
          processedShaderNames.Add(assetName);
          i++;
        }
      }
      
      // it's been served! empty the pending list
      pendingShaderNames.Clear();
      
      // hide all our warmups.
      MatchArrayWithSingleShader(shaders);
      
      // then call warmup all shaders, hopefully that will prevent the greatest lag spikes.
      Shader.WarmupAllShaders();
    }
    
    /// <summary>
    /// The warm-up draw of the shaders found, out of sight: a material of each is made and kept
    /// by a hard reference, like the shaders themselves. Empty slots are skipped.
    /// </summary>
    protected void MatchArrayWithSingleShader(Shader[] shaders)
    {
      foreach (Shader shader in shaders)
      {
        if (shader != null)
        {
          TrackObject(shader);
          TrackObject(new Material(shader));
        }
      }
    }

    /// <summary>
    /// Skips names already processed. Found shaders are also removed from the pending queue so
    /// WarmupWithinTime will not load them again. Missing names stay pending.
    /// </summary>
    public void WarmupShaders(string[] paths)
    {
      int allocated = paths.Length;
      List<Shader> shaders = new List<Shader>(allocated);

      for (int i = 0; i < paths.Length; i++)
      {
        if (processedShaderNames.Contains(paths[i]))
        {
          // well, nothing to do in this case.
          continue;
        }

        Shader thisShader = Shader.Find(paths[i]);
        if (thisShader == null)
        {
          Logger.LogWarning("Could not File Shader: " + paths[i], LoggerCategory.NO_CATEGORY);
          continue;
        }
        else
        {
          shaders.Add(thisShader);
          processedShaderNames.Add(paths[i]);
          pendingShaderNames.Remove(paths[i]);
        }
      }
      
      // With nothing new found, the global warmup and the log are skipped.
      if (shaders.Count == 0)
      {
        return;
      }

      // do your magic!
      MatchArrayWithSingleShader(shaders.ToArray());
      
      // then call warmup all shaders, hopefully that will prevent the greatest lag spikes.
      Shader.WarmupAllShaders();
      
      Logger.Log("Loaded " + shaders.Count + " new shaders.", LoggerCategory.LOADING);
    }
  }
}
