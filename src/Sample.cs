namespace Sample {

    /// <summary>
    /// The scene's transform tools; active() makes that tool the current one.
    /// </summary>
    public static class Tool {
        public static System.Type current;    //当前工具
    }

    public class Move_op {
        public static void active() { Tool.current = typeof(Move_op); }
    }

    public class Rotation_op {
        public static void active() { Tool.current = typeof(Rotation_op); }
    }

    public class Scale_op {
        public static void active() { Tool.current = typeof(Scale_op); }
    }
}
