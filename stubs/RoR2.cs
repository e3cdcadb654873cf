// Stand-in for the game (RoR2) and its hook events (On.RoR2): a plain replacement. The
// game's methods that the plug-in hooks run through every hook added to their event, the last added
// outermost, each given orig that runs the next hook and at last the method's own body.
using System;
using UnityEngine;

namespace RoR2
{
    public struct LayerIndex
    {
        public int intVal;

        public static readonly LayerIndex postProcess = new LayerIndex { intVal = 20 };
    }

    public class CameraRigController : MonoBehaviour
    {
        public Camera sceneCam;
        public bool started;

        public void Start()
        {
            On.RoR2.CameraRigController.Call(this, self => self.started = true);
        }
    }

    public class Run : MonoBehaviour
    {
        public System.Random stageRng;

        public void GenerateStageRNG()
        {
            On.RoR2.Run.Call(this, self => self.stageRng = new System.Random());
        }
    }
}

namespace On.RoR2
{
    public static class CameraRigController
    {
        public delegate void orig_Start(global::RoR2.CameraRigController self);
        public delegate void hook_Start(orig_Start orig, global::RoR2.CameraRigController self);

        public static event hook_Start Start;

        internal static void Call(global::RoR2.CameraRigController self, orig_Start body)
        {
            foreach (hook_Start hook in Start?.GetInvocationList() ?? new Delegate[0])
            {
                var next = body;
                body = s => hook(next, s);
            }
            body(self);
        }
    }

    public static class Run
    {
        public delegate void orig_GenerateStageRNG(global::RoR2.Run self);
        public delegate void hook_GenerateStageRNG(orig_GenerateStageRNG orig, global::RoR2.Run self);

        public static event hook_GenerateStageRNG GenerateStageRNG;

        internal static void Call(global::RoR2.Run self, orig_GenerateStageRNG body)
        {
            foreach (hook_GenerateStageRNG hook in GenerateStageRNG?.GetInvocationList() ?? new Delegate[0])
            {
                var next = body;
                body = s => hook(next, s);
            }
            body(self);
        }
    }
}
