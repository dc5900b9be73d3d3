/*
 * Wraps a clip name; the implicit conversion lets a plain string be passed wherever a reference is
 * expected.
 */
namespace Core.Audio
{
    public class AudioClipReference
    {
        public readonly string name;

        public AudioClipReference(string name)
        {
            this.name = name;
        }

        public static implicit operator AudioClipReference(string name)
        {
            return new AudioClipReference(name);
        }
    }
}
