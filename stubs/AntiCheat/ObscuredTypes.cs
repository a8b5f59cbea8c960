// Stand-in for the Anti-Cheat Toolkit's obscured types (ObscuredInt, ObscuredString, ObscuredPrefs): each holds its plain value and behaves as the number or string it holds.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt : IEquatable<ObscuredInt>
	{
		private int m_iValue;

		private ObscuredInt(int value)
		{
			m_iValue = value;
		}

		public static implicit operator ObscuredInt(int value)
		{
			return new ObscuredInt(value);
		}

		public static implicit operator int(ObscuredInt value)
		{
			return value.m_iValue;
		}

		public static ObscuredInt operator ++(ObscuredInt value)
		{
			return new ObscuredInt(value.m_iValue + 1);
		}

		public static ObscuredInt operator --(ObscuredInt value)
		{
			return new ObscuredInt(value.m_iValue - 1);
		}

		public bool Equals(ObscuredInt other)
		{
			return m_iValue == other.m_iValue;
		}

		public override bool Equals(object obj)
		{
			return obj is ObscuredInt other && Equals(other);
		}

		public override int GetHashCode()
		{
			return m_iValue.GetHashCode();
		}

		public override string ToString()
		{
			return m_iValue.ToString();
		}
	}

	public sealed class ObscuredString : IEquatable<ObscuredString>
	{
		private readonly string m_sValue;

		private ObscuredString(string value)
		{
			m_sValue = value;
		}

		public static implicit operator ObscuredString(string value)
		{
			return value == null ? null : new ObscuredString(value);
		}

		public static implicit operator string(ObscuredString value)
		{
			return value == null ? null : value.m_sValue;
		}

		public bool Equals(ObscuredString other)
		{
			return other != null && m_sValue == other.m_sValue;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as ObscuredString);
		}

		public override int GetHashCode()
		{
			return m_sValue.GetHashCode();
		}

		public override string ToString()
		{
			return m_sValue;
		}
	}

	public static class ObscuredPrefs
	{
		public enum DeviceLockLevel
		{
			None
		}

		public static DeviceLockLevel lockToDevice = DeviceLockLevel.None;

		// Values are kept plain, so no alteration or foreign save is ever detected.
		public static event Action onAlterationDetected;
		public static event Action onPossibleForeignSavesDetected;
	}
}

namespace CodeStage.AntiCheat.Detectors
{
	public static class ObscuredCheatingDetector
	{
		// Obscured values are held plain, so there is no tampering to detect and the callback never runs.
		public static void StartDetection(Action callback)
		{
		}
	}
}
