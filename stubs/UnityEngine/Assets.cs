// Stand-in for Unity's placeholder assets Sprite, Font and AudioClip; engine stand-in, Unity is not
// rebuilt here. Blank named objects: whoever makes one sets its name.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Font : Object
    {
    }

    public class AudioClip : Object
    {
    }
}
