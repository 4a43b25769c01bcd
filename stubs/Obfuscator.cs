// 混淆器运行库的替身（stand-in）：原程序的字符串藏在它的字符串表里，不在本仓库中。
// 这里不解码任何字符串：每个编号只返回它自己的文本（17204 得到 "17204"）。
// Locs、StringTable、ByTool 是同一张表的另外三个名字，都转给 QrvWNt5MBK。

namespace xHpfEIQBN5FfoQvYFq
{
    public class zr32W3YujJ5PtW54nn
    {
        public static string QrvWNt5MBK(int id)
        {
            return id.ToString();
        }
    }
}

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

public class Locs
{
    public static string Get(int id)
    {
        return xHpfEIQBN5FfoQvYFq.zr32W3YujJ5PtW54nn.QrvWNt5MBK(id);
    }
}

public class StringTable
{
    public static string Get(int id)
    {
        return xHpfEIQBN5FfoQvYFq.zr32W3YujJ5PtW54nn.QrvWNt5MBK(id);
    }
}

public class ByTool
{
    public static string v(string id)
    {
        return xHpfEIQBN5FfoQvYFq.zr32W3YujJ5PtW54nn.QrvWNt5MBK(int.Parse(id));
    }
}
