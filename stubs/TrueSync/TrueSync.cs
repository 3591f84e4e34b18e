// Stand-in for TrueSync, only what PlayerManagerTrueSync and IPhysicsManager use: FP as a real
// 32.32 fixed-point number, TSVector and TSVector2, the synced body and transform, the per-tick
// input, a behaviour's owner and local player, and TrueSyncManager, the object of the TrueSync
// scene that each fixed step calls OnSyncedInput and then OnSyncedUpdate on every
// TrueSyncBehaviour and moves the bodies.
using System.Collections.Generic;
using UnityEngine;

namespace TrueSync
{
    public struct FP
    {
        const int Shift = 32;
        long raw;
        public static readonly FP Half = new FP { raw = 1L << (Shift - 1) };
        public static implicit operator FP(int v) { return new FP { raw = (long)v << Shift }; }
        public static implicit operator FP(float v) { return new FP { raw = (long)(v * (double)(1L << Shift)) }; }
        public static explicit operator float(FP v) { return (float)(v.raw / (double)(1L << Shift)); }
        public static FP operator +(FP a, FP b) { return new FP { raw = a.raw + b.raw }; }
        public static FP operator *(FP a, FP b) { return new FP { raw = (long)((System.Int128)a.raw * b.raw >> Shift) }; }
        public static FP operator /(FP a, FP b) { return new FP { raw = (long)(((System.Int128)a.raw << Shift) / b.raw) }; }
        public static bool operator >(FP a, FP b) { return a.raw > b.raw; }
        public static bool operator <(FP a, FP b) { return a.raw < b.raw; }
        public override string ToString() { return ((float)this).ToString(); }
    }

    public struct TSVector
    {
        public FP x, y, z;
        public TSVector(FP x, FP y, FP z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct TSVector2
    {
        public FP x, y;
        public TSVector2(FP x, FP y) { this.x = x; this.y = y; }
        public FP LengthSquared() { return x * x + y * y; }
    }

    public interface IBody { }
    public interface ICollider { }
    public interface IPhysicsManagerBase { }

    public class TSRigidBody2D : MonoBehaviour
    {
        public TSVector2 velocity;
    }

    public class TSTransform2D : MonoBehaviour
    {
        public TSVector2 position;
        public TSVector scale = new TSVector(1, 1, 1);
    }

    public static class TrueSyncInput
    {
        internal static Dictionary<byte, int> current = new Dictionary<byte, int>();
        public static void SetInt(byte key, int value) { current[key] = value; }
        public static void SetByte(byte key, byte value) { current[key] = value; }
        public static int GetInt(byte key) { int v; return current.TryGetValue(key, out v) ? v : 0; }
        public static byte GetByte(byte key) { return (byte)GetInt(key); }
    }

    public class TSPlayerInfo
    {
        public byte Id;
    }

    public class TrueSyncBehaviour : MonoBehaviour
    {
        internal readonly Dictionary<byte, int> input = new Dictionary<byte, int>();
        // The player that owns this behaviour and this machine's player, both this client's Photon
        // player unless the host gives another owner.
        public TSPlayerInfo owner = new TSPlayerInfo { Id = (byte)PhotonNetwork.player.ID };
        public TSPlayerInfo localOwner = new TSPlayerInfo { Id = (byte)PhotonNetwork.player.ID };
        public TSRigidBody2D tsRigidBody2D { get { return GetComponent<TSRigidBody2D>(); } }
        public TSTransform2D tsTransform2D { get { return GetComponent<TSTransform2D>(); } }
        public virtual void OnSyncedInput() { }
        public virtual void OnSyncedUpdate() { }
    }

    public class TrueSyncManager : MonoBehaviour
    {
        void FixedUpdate()
        {
            TrueSyncBehaviour[] all = FindObjectsOfType<TrueSyncBehaviour>();
            // Every enabled behaviour gets OnSyncedInput and later reads back only the input it
            // set itself; TrueSync calls OnSyncedInput only for the local player's behaviours and
            // gives each behaviour its owner's input sent over the network.
            foreach (TrueSyncBehaviour b in all)
            {
                if (!b.enabled) continue;
                b.input.Clear();
                TrueSyncInput.current = b.input;
                b.OnSyncedInput();
            }
            foreach (TrueSyncBehaviour b in all)
            {
                if (!b.enabled) continue;
                TrueSyncInput.current = b.input;
                b.OnSyncedUpdate();
            }
            FP dt = Time.fixedDeltaTime;
            // Bodies only move by velocity times the step, with no collisions, gravity or drag,
            // which TrueSync's physics engine applies.
            foreach (TSRigidBody2D body in FindObjectsOfType<TSRigidBody2D>())
            {
                TSTransform2D t = body.GetComponent<TSTransform2D>();
                if (t == null) continue;
                t.position = new TSVector2(t.position.x + body.velocity.x * dt, t.position.y + body.velocity.y * dt);
                t.transform.position = new Vector3((float)t.position.x, (float)t.position.y, t.transform.position.z);
                t.transform.localScale = new Vector3((float)t.scale.x, (float)t.scale.y, (float)t.scale.z);
            }
        }
    }
}
