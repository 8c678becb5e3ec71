// Stand-in for Unity's value types (Unity is not rebuilt here): only the members that src/Assets uses.
using System;

namespace UnityEngine {
  public struct Vector2 {
    public float x;
    public float y;

    public Vector2(float x, float y) {
      this.x = x;
      this.y = y;
    }

    public static Vector2 zero { get { return new Vector2(0, 0); } }
    public static Vector2 one { get { return new Vector2(1, 1); } }
    public static Vector2 up { get { return new Vector2(0, 1); } }
    public static Vector2 down { get { return new Vector2(0, -1); } }
    public static Vector2 left { get { return new Vector2(-1, 0); } }
    public static Vector2 right { get { return new Vector2(1, 0); } }

    public static float Distance(Vector2 a, Vector2 b) {
      return Mathf.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
    }

    public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
    public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
    public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
  }

  public struct Vector3 {
    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z) {
      this.x = x;
      this.y = y;
      this.z = z;
    }

    public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
    public static Vector3 one { get { return new Vector3(1, 1, 1); } }

    // As Unity: a vector too short to have a direction gives zero.
    public Vector3 normalized {
      get {
        float m = Mathf.Sqrt(this.x * this.x + this.y * this.y + this.z * this.z);
        return m > 1e-5f ? new Vector3(this.x / m, this.y / m, this.z / m) : zero;
      }
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
  }

  public struct Quaternion {
    public float x;
    public float y;
    public float z;
    public float w;

    public Quaternion(float x, float y, float z, float w) {
      this.x = x;
      this.y = y;
      this.z = z;
      this.w = w;
    }

    public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

    // As Unity: equal when the dot product is close to 1, so (0,0,0,0) equals nothing.
    public static bool operator ==(Quaternion a, Quaternion b) {
      return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w > 0.999999f;
    }

    public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }
    /// <summary>
    /// Equals uses the same dot-product test as ==, unlike Unity, whose Equals compares the four
    /// components exactly.
    /// </summary>
    public override bool Equals(object o) { return o is Quaternion && this == (Quaternion)o; }
    /// <summary>
    /// Every quaternion hashes to 0 in this stub, unlike Unity, which hashes the components.
    /// </summary>
    public override int GetHashCode() { return 0; }
  }

  public struct Color {
    public float r;
    public float g;
    public float b;
    public float a;

    public Color(float r, float g, float b, float a) {
      this.r = r;
      this.g = g;
      this.b = b;
      this.a = a;
    }

    public static Color clear { get { return new Color(0, 0, 0, 0); } }
  }

  public static class Mathf {
    public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
    public static float Abs(float f) { return Math.Abs(f); }
  }
}
