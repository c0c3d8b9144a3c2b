/*
 * Parses the XML text resource "map", takes the first object's polygon and scales its points from
 * map units to tile units. It then fills a boolean grid that marks which cell centres lie inside
 * the polygon and spawns the prefab at each of those cells. Awake parses the file and sizes the
 * grid, GetMatrix fills it and instantiates, and IsPointInPolygon does the even-odd test.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

public class LoadMap : MonoBehaviour
{
    public int width, height;
    public int tileWidth, tileHeight;
    public Obj _obj;
    public SpriteRenderer prefab;
    public Vector3 sizeTile;
    public List<Vector2> listPosition = new List<Vector2>();
    void Awake()
    {
        var xmlMap = XDocument.Parse(Resources.Load<TextAsset>("map").text);
        tileWidth = int.Parse(xmlMap.Root.Attribute("tilewidth").Value);
        tileHeight = int.Parse(xmlMap.Root.Attribute("tileheight").Value);
        width = int.Parse(xmlMap.Root.Attribute("width").Value);
        height = int.Parse(xmlMap.Root.Attribute("height").Value);

        var polygon = xmlMap.Root.Element("objectgroup").Element("object");
        Obj _obj = new Obj();
        // Integer division drops the remainder: x 100 with tileWidth 32 gives 3.
        _obj.pos.x = int.Parse(polygon.Attribute("x").Value) / tileWidth;
        _obj.pos.y = int.Parse(polygon.Attribute("y").Value) / tileHeight;
        var points = polygon.Element("polygon").Attribute("points").Value;
        foreach (var point in points.Split(' '))
        {
            Vector2 p = new Vector2();
            p.x = float.Parse(point.Split(',')[0]) / tileWidth;
            p.y = float.Parse(point.Split(',')[1]) / tileHeight;
            listPosition.Add(p);
        }
        // Grid size comes from the largest point coordinates, cut to whole numbers: a largest x of
        // 5.5 gives 5 columns.
        int columns = (int)listPosition.Max(a => a.x);
        int rows = (int)listPosition.Max(a => a.y);
        _obj.values = new bool[columns, rows];
        GetMatrix(_obj.values);
        // The local _obj hides the field, so the field is set only here.
        this._obj = _obj;
    }
    public void GetMatrix(bool[,] param)
    {
        sizeTile = prefab.bounds.size;
        // Tests each cell at its centre (j + 0.5, i + 0.5); rows go downward, hence the negative y
        // for spawned sprites.
        for (int i = 0; i < param.GetLength(1); i++)
        {
            for (int j = 0; j < param.GetLength(0); j++)
            {
                param[j, i] = IsPointInPolygon(listPosition, new Vector2(j + 0.5f, i + 0.5f));
                print(string.Format("[{0}, {1}]={2}", j, i, param[j, i]));
                if (param[j, i])
                {
                    Instantiate(prefab, new Vector3(j * sizeTile.x, -i * sizeTile.y), Quaternion.identity);
                }
            }
        }
    }
    /// <summary>
    /// Even-odd rule: counts the edges a ray going right from the point crosses; an odd count means
    /// the point is inside.
    /// </summary>
    public bool IsPointInPolygon(List<Vector2> polygon, Vector2 point)
    {
        var crossings = 0;
        int count = polygon.Count;
        float px = point.x;
        float py = point.y;
        float p1x, p1y, p2y;
        // Starts from the last vertex so the first edge closes the polygon.
        Vector2 pTemp = polygon[count - 1];
        float p2x = pTemp.x;
        p2y = pTemp.y;
        Vector2 p;
        for (int i = 0; i < count;)
        {
            p1x = p2x;
            p1y = p2y;
            p = polygon[i++];
            p2x = p.x;
            p2y = p.y;
            // The first test keeps only edges that cross height py, and its short-circuit avoids
            // dividing by zero on flat edges; the second keeps crossings to the right of px.
            crossings += ((p2y > py) != (p1y > py)) && 
                (px - p2x < (py - p2y) * (p1x - p2x) / (p1y - p2y))
                ? 1 : 0;
        }
        return crossings % 2 == 1;
    }
}
