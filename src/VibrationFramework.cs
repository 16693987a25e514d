/*
 * Exposes a vibration API with start, stop, init, shutdown and play calls on numbered slots. Every
 * method body here is empty, so any call returns at once with no effect and the arguments go
 * unused.
 */
using System.Runtime.CompilerServices;

public static class VibrationFramework
{
	/// <summary>
	/// There are four usable slots, and CountMax equals the slot count, which is four.
	/// </summary>
	public enum HidVibrationSlot
	{
		Slot0,
		Slot1,
		Slot2,
		Slot3,
		CountMax
	}

	/// <summary>
	/// NoInlining keeps each marked method a distinct call instead of letting it be inlined into
	/// its caller.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void StartThread()
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void StopThread()
	{
	}

	public static void Init()
	{
	}

	public static void Shutdown()
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void Play(HidVibrationSlot slot, byte[] address)
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void Play(HidVibrationSlot slot, byte[] address, float gainLow, float gainHigh, float pitchLow, float pitchHigh, float pan)
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void PlayLoop(HidVibrationSlot slot, byte[] address)
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void PlayLoop(HidVibrationSlot slot, byte[] address, float gainLow, float gainHigh, float pitchLow, float pitchHigh, float pan)
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void Stop(HidVibrationSlot slot)
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void Stop()
	{
	}
}
