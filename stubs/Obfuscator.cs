// 混淆器运行库的替身（stand-in）：原程序的字符串藏在它的字符串表里，不在本仓库中。
// 这里不解码任何字符串：每个编号只返回它自己的文本（17204 得到 "17204"）。

namespace yP6NLqZUxhKcyfpkPa
{
    public class y4eT1HarLxkdD5mlmv
    {
        // 运行库的启动调用：显示一次免费版提示
        public static void rj9yk5lzDhi9Q()
        {
            Protection.ProtectionNotice.ShowOnce();
        }
    }
}

public class StringTable
{
    public static string Get(int id)
    {
        return id.ToString();
    }
}
