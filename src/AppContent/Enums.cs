/*
 * Numeric codes for level kinds, level part kinds and content kinds. The explicit values fix each
 * member's integer: story parts run 1 to 9 and trivia parts run 10 to 21.
 */
using UnityEngine;

namespace AppContent
{
    public enum LevelType
    {
        /// <summary>
        /// Trivia levels are 2 and story levels are 1, whatever order the members are declared in.
        /// </summary>
        Trivia_Level = 2,
        Story_Level = 1
    }

    public enum LevelPartType
    {
        //stories
        Text = 1,
        Spelling = 2,
        Microphone_build = 3,
        Match = 4,
        Gap_Microphone = 5,
        Gap_Selection = 6,
        Build = 7,
        Options = 8,
        Feedback = 9,
        //trivias
        Microphone_Trivia = 10,
        Gap_Selection_Trivia = 11,
        Gap_Microphone_Trivia = 12,
        Build_Trivia = 13,
        Text_Trivia = 14,
        Translation_Trivia = 15,
        Sound_Trivia = 16,
        Match_Trivia = 17,
        Spelling_Trivia = 18,
        Yes_No_Trivia = 19,
        Sound_Selection_Trivia = 20,
        Feedback_Trivia = 21
    }
    public enum ContentType
    {
        TEXT,
        TASK,
        ANSWERS,
		ICONS,
        COLORS,
        AUDIO
    }
}
