/*
 * Turns decoded data trees of ArrayList and Hashtable into StoryData, LevelData, LevelPartData and
 * ContentPartData objects. Each parser walks one Hashtable's entries and switches on the key. It
 * copies string values, parses numbers and booleans, skips known keys it does not use, and logs
 * any unknown key as an error without stopping. Levels contain level parts, and level parts
 * contain content parts parsed by the same two ContentPartData overloads. Stories keep their input
 * order, while levels and level parts are sorted by their sortID.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ContentParser
{
  public StoryData[] ParseStories(ArrayList list)
  {
    var stories = new List<StoryData>();
    // Each element must be a Hashtable, or the foreach cast throws InvalidCastException.
    foreach (Hashtable data in list)
    {
      stories.Add(ParseStory(data));
    }

    return stories.ToArray();
  }

  private StoryData ParseStory(Hashtable data)
  {
    var storyData = new StoryData();
    foreach (DictionaryEntry item in data)
    {
      string key = item.Key.ToString();
      // A null value leaves the field as if the key were missing.
      if (item.Value == null)
      {
        continue;
      }
      string value = item.Value.ToString();
      switch (key)
      {
        case "id":
          storyData.id = value;
          break;
        case "title":
          storyData.title = value;
          break;
        case "description":
          storyData.description = value;
          break;
        case "thumbnail":
          storyData.thumbnail = value;
          break;
        case "sortID":
            // int.Parse and bool.Parse throw on text they cannot read, which aborts the whole
            // ParseStories call. bool.Parse accepts "True" or "false" in any letter case.
            storyData.sort = int.Parse(value);
            break;
        case "isFree":
            storyData.isFree = bool.Parse(value);
            break;
        case "statusID":
            break;
        case "created":
        case "updated":
        case "createdBy":
        case "updatedBy":
          // - We don't need those
          break;
        default:
          Debug.LogError("Undefined key (" + key + ") for story data!");
          break;
      }
    }

    return storyData;
  }

  public LevelData[] ParseLevels(ArrayList list)
  {
    var levels = new List<LevelData>();
    foreach (Hashtable data in list)
    {
      levels.Add(ParseLevelData(data));
    }
    // OrderBy is a stable sort, so levels with equal sortID keep their input order. A level
    // without a sortID keeps sort at the default of its type.
    levels = levels.OrderBy(item => item.sort).ToList();

    return levels.ToArray();
  }

  public LevelData ParseLevelData(Hashtable data)
  {
    var levelData = new LevelData();

    foreach (DictionaryEntry item in data)
    {
      string key = item.Key.ToString();
      // Unlike the story and level part parsers, a null value here becomes an empty string, so the
      // string fields are set to "" rather than left unset.
      string value = item.Value == null ? string.Empty : item.Value.ToString();
      switch (key)
      {
        case "id":
          levelData.id = value;
          break;
        case "storyId":
          levelData.storyId = value;
          break;
        case "typeID":
          // The number is cast straight to the enum, so a typeID with no matching member is stored
          // as that raw value.
          levelData.type = (AppContent.LevelType)int.Parse(value);
          break;
        case "name":
          levelData.name = value;
          break;
        case "sortID":
          levelData.sort = int.Parse(value);
          break;
        case "levelParts":
          // If the value is not an ArrayList, the level gets no parts.
          levelData.levelParts = this.ParseLevelParts(item.Value as ArrayList);
          break;
        case "bundles":
          // Each element of the bundle list is converted with ToString. A value that is not an
          // ArrayList leaves bundles unset.
          var bundlesList = item.Value as ArrayList;
          if (bundlesList != null)
          {
            levelData.bundles = new string[bundlesList.Count];
            for (var i = 0; i < bundlesList.Count; i++)
            {
              levelData.bundles[i] = bundlesList[i].ToString();
            }
          }
          break;
        case "isFree":
          levelData.isFree = bool.Parse(value);
          break;
        case "statusID":
        case "status":
        case "storyID":
        case "updated":
        case "created":
        case "updatedBy":
        case "createdBy":
          break;
        default:
          Debug.LogError("Undefined key (" + key + ") for level data!");
          break;
      }
    }

    return levelData;
  }

  private LevelPartData[] ParseLevelParts(ArrayList dataArray)
  {
    if (dataArray == null)
    {
      return null;
    }
    List<LevelPartData> allLevelParts = new List<LevelPartData>();
    foreach (Hashtable item in dataArray)
    {
      allLevelParts.Add(this.ParseLevelPart(item));
    }
    // Parts are ordered by sortID within their level, and ties keep their input order.
    allLevelParts = allLevelParts.OrderBy(item => item.sort).ToList();
    return allLevelParts.ToArray();
  }

  private LevelPartData ParseLevelPart(Hashtable data)
  {
    LevelPartData levelPart = new LevelPartData();
    foreach (DictionaryEntry item in data)
    {
      string key = item.Key.ToString();
      // A null value leaves the field as if the key were missing.
      if (item.Value == null)
      {
        continue;
      }
      string value = item.Value.ToString();
      switch (key)
      {
        case "id":
          levelPart.id = value;
          break;
        case "levelID":
          // - We don't need this
          break;
        case "pic":
            levelPart.picId = value;
            break;
        case "sound":
            levelPart.soundId = value;
            break;
        case "speaker":
            levelPart.speakerId = value;
            break;
        case "animation":
            levelPart.animationId = value;
            break;
        case "typeID":
          levelPart.type = (AppContent.LevelPartType)int.Parse(value);
          break;
        case "sortID":
            levelPart.sort = int.Parse(value);
            break;
        case "fullAnswer":
          // fullAnswer is a single Hashtable, while translations, content and answers are lists.
          // They go to different overloads of ParseContentPartData.
          levelPart.fullAnswer = this.ParseContentPartData(item.Value as Hashtable);
          break;
        case "translations":
            levelPart.fullTranslation = this.ParseContentPartData(item.Value as ArrayList);
            break;
        case "nextGroupID":
          levelPart.nextGroupId = value;
          break;
        case "nextLevelPartID":
            levelPart.nextLevelPartId = value;
            break;
        case "successPrecentage":
            // The key is read with this exact spelling. The stored value is a fraction, so "75"
            // becomes 0.75.
            levelPart.successPercentage = float.Parse(value) / 100f;
            break;
        case "content":
          levelPart.contentParts = this.ParseContentPartData(item.Value as ArrayList);
          break;
        case "answers":
          levelPart.answers = this.ParseContentPartData(item.Value as ArrayList);
          break;        
        case "name":
        case "updated":
        case "vocabulary":
        case "syntax":
        case "microphone":
        case "updatedBy":
        case "createdBy":
        case "statusID":
        case "created":
          break;
        default:
          Debug.LogError("Undefined key (" + key + ") for level part!");
          break;
      }
    }
    return levelPart;
  }

  private ContentPartData[] ParseContentPartData(ArrayList list)
  {
    if (list == null)
    {
      return null;
    }
    // The result has one slot per list element and keeps the list's order. No sort is applied
    // here.
    var contentParts = new ContentPartData[list.Count];
    for (int i = 0; i < contentParts.Length; i++)
    {
      Hashtable item = list[i] as Hashtable;
      contentParts[i] = this.ParseContentPartData(item);
    }

    return contentParts;
  }

  private ContentPartData ParseContentPartData(Hashtable data)
  {
    ContentPartData part;
    {
        part = new ContentPartData();
        // -1 marks a part whose index is missing or not a number.
        part.index = -1;
        foreach (DictionaryEntry item in data)
        {
            string key = item.Key.ToString();
            //if value is null, caused hashtable item not parsed and break at some point. In this case if the value doesn't exist, we just set it into empty.
            string value = item.Value == null ? string.Empty : item.Value.ToString();
            switch (key)
            {
                case "text":
                    part.text = value;
                    break;
                case "translation":
                    part.translation = value;
                    break;
                case "sound":
                    part.soundId = value;
                    break;
                case "pic":
                    part.picId = value;
                    break;
                case "nextLevelPartID":
                    part.nextLevelPartId = value;
                    break;
                case "index":
                    int index;
                    if (int.TryParse(value, out index))
                    {
                        // For example, an incoming "3" is stored as 2. An unreadable index keeps
                        // -1.
                        part.index = index - 1; // Cloud return us index start from 1 instead of 0
                    }
                    break;
                default:
                    Debug.LogError("Undefined key (" + key + ") for content part!");
                    break;
            }
        }        
    }

    return part;
  }
}
