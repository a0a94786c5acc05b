/*
 * Builds a sentence as a set of word elements laid out by the inherited grid. Init splits
 * over-long text parts into shorter ones and hands them to the base controller. It then creates
 * one WordController per part via CreatePart, aligns them with the grid and optionally takes the
 * grid's size. OnWordSelected calls ShowTranslation with true only for the selected word.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SentenceController : ContentController
{
	[SerializeField]
	protected GameObject _wordPrefab;

    public event Action onWordSelected;

    public bool fitContentSize{
        get{
            return _grid.fitContentSize;
        }
        set{
            _grid.fitContentSize = value;
        }
    }

    public TextAnchor textAnchor{
        get{
            return _grid.textAnchor;
        }
        set{
            _grid.textAnchor = value;
            // MiddleLeft also pins this element by its own top-left corner through anchor and
            // pivot.
            if(value == TextAnchor.MiddleLeft){
                SetAnchor(new Vector2(0f, 1f));
                rect.pivot = new Vector2(0f, 1f);
            }
        } 
    }

    protected UIElement[] _elements;
    /// <summary>
    /// Next free slot in _elements, advanced by CreatePart and reset to 0 in Init.
    /// </summary>
    protected int _elIndex;


    protected int _fontSize;
    protected bool _invertText;
    protected List<IContentPartController> _words = new List<IContentPartController>();

    public void Init(ContentPartData[] data, int fontSize = 0, bool invertText = false, bool ignoreTranslation = false){
        _fontSize = fontSize;
        _invertText = invertText;
        // The stored values are read by CreatePart during the override Init.
        Init(data, ignoreTranslation);
    }

    public override void Init(ContentPartData[] data, bool ignoreTranslation = false)
	{
        Clear();
        var sentences = HandleTextLength(data);
		base.Init(sentences, ignoreTranslation);

        _elIndex = 0;
        // Sized to the split parts rather than the input, since each split part becomes one word
        // element.
        _elements = new UIElement[sentences.Length];
        foreach(ContentPartData content in sentences){
            CreatePart(content, _fontSize, _invertText, ignoreTranslation);
        }

        _grid.Align(_elements);

        if(fitContentSize){
            SnapToContentSize();
        }
	}

    ContentPartData[] HandleTextLength(ContentPartData[] data){
        int maxLength = 32;
        int maxLengthChinese = 14;
        // The limit is chosen once, from the first part only: 14 characters for Chinese, 32
        // otherwise.
        bool chinese = data == null || data.Length == 0 ? false : CommonResources.IsChinese(data[0].text);
        int boundary = chinese ? maxLengthChinese : maxLength;

        List<ContentPartData> result = new List<ContentPartData>();
        for(int j = 0; j < data.Length; j++){
            // Parts under the limit are kept as the original objects; split pieces are new
            // ContentPartData objects with only text set.
            if(data[j].text.Length < boundary){
                result.Add(data[j]);
                continue;
            }
            //handle Chinese text splitting
            if(chinese){
                string source = data[j].text;
                // Fixed-size chunks: 30 characters with limit 14 become 14, 14 and 2. The last
                // piece can be exactly 14 long.
                while(source.Length > boundary){
                    string fragment = source.Substring(0, boundary);
                    ContentPartData contentFragment = new ContentPartData();
                    contentFragment.text = fragment;
                    source = source.Substring(boundary);
                    result.Add(contentFragment);
                }
                ContentPartData contentRest = new ContentPartData();
                contentRest.text = source;
                result.Add(contentRest);
                continue;
            }
            //handle spaces
            List<string> splitted = new List<string>(data[j].text.Split(' '));
            while(splitted.Count > 0){
                string row = string.Empty;
                // Greedy word packing: with limit 10, "the quick brown fox" gives "the", "quick",
                // "brown" and "fox", because adding a second word would reach 10.
                while(splitted.Count > 0 && row.Length + 1 + splitted[0].Length < boundary){
                    row += (splitted[0] + " ");
                    splitted.RemoveAt(0);
                }
                // A word too long to fit an empty row becomes a row by itself.
                if(row.Length == 0){
                    row = splitted[0];
                    splitted.RemoveAt(0);
                }
                row = row.TrimEnd(' ');
                ContentPartData rowContent = new ContentPartData();
                rowContent.text = row;
                result.Add(rowContent);
            }
        }
        return result.ToArray();
    }

    public void Clear(){
        if(_elements == null)
            return;
        for(int j = 0; j < _elements.Length; j++)
            Destroy(_elements[j].gameObject);
        // Null marks the cleared state, so a second Clear does nothing.
        _elements = null;
        _words.Clear();
    }

    public void SnapToContentSize(){
        size = _grid.size;
    }

    public void EnableShadow(bool enable){
        foreach(UIElement element in _elements){
            Text textComponent = element.GetComponentInChildren<Text>();
            Shadow shadow = textComponent.GetComponent<Shadow>();
            // A Shadow is added on first use and only toggled afterwards; each element needs a
            // Text child.
            if(shadow == null)
                shadow = textComponent.gameObject.AddComponent<Shadow>();
            shadow.enabled = enable;
        }
    }

    public void OnResize(){
        // Re-aligns using the grid's reference width, which CustomGrid reads only once.
        _grid.Align(_elements);
        if(fitContentSize){
            SnapToContentSize();
        }
    }

    protected virtual void CreatePart(ContentPartData data, int fontSize, bool invertText, bool ignoreTranslation)
	{
		GameObject newWord = Instantiate(_wordPrefab, rect) as GameObject;
        WordController wordController = newWord.GetComponent<WordController>();
		// Passes this controller into the word, along with the stored font size and flags.
		wordController.Init(this, data, fontSize, invertText, ignoreTranslation);
        _words.Add(wordController);
        _elements[_elIndex] = wordController.GetComponent<UIElement>();
        _elIndex++;		
	}

    public void OnWordSelected(WordController word){
        foreach(IContentPartController wordController in _words){
            // Each part is handled inside try, so a failing cast or call skips only that part.
            try{
                // This is a reference comparison, so only the selected word gets true, and
                // onWordSelected fires once per match.
                bool state = (WordController)wordController == word;
                ((WordController)wordController).ShowTranslation(state, !state);
                if(state && onWordSelected != null){
                    onWordSelected();
                }
            } catch {

            }
        }
    }
}
