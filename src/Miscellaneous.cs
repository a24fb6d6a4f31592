/// <summary>
/// The popups reach the sound player as Miscellaneous.SoundPool; it is the game's SoundPool.
/// </summary>
namespace Miscellaneous
{
	public class SoundPool : global::SoundPool
	{
	}
}

namespace MiscUI
{
}
