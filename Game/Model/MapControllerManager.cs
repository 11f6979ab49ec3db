/*
 * World y is the latitude in degrees from origin times unitsPerDegree. World x is the longitude in
 * degrees times unitsPerDegree times cos(origin latitude), so distances are true only near origin.
 * The two world conversions invert each other, and the screen conversions wrap them with
 * Camera.main, which must exist.
 */
using System;
using TencentMap.CoordinateSystem;
using UnityEngine;

namespace Model
{
    /// <summary>
    /// 地图坐标换算：经纬度和世界坐标之间是以固定原点为准的线性换算（x 朝东，y 朝北），
    /// 屏幕坐标再经由主相机换算
    /// </summary>
    public class MapControllerManager : MonoBehaviour
    {
        /// <summary>
        /// 世界原点对应的经纬度（地图界面的测试坐标）
        /// </summary>
        public Coordinate origin = new Coordinate(39.898193, 116.586023);

        /// <summary>
        /// 一度纬度对应的世界单位（一个单位约 111 米）
        /// </summary>
        public double unitsPerDegree = 1000;

        /// <summary>
        /// 一度经度在原点纬度上的长度与一度纬度之比
        /// </summary>
        private double LontitudeFactor
        {
            // Recomputed from origin on every use; at latitude 39.898 it is about 0.767.
            get { return Math.Cos(origin.latitude * Math.PI / 180); }
        }

        /// <summary>
        /// 经纬度 → 世界坐标
        /// </summary>
        public Vector3 ConvertCoordinateToWorld(Coordinate coordinate)
        {
            // Example: a point 0.01° east of origin gives x ≈ 0.01 × 1000 × 0.767 ≈ 7.67, and a
            // point 0.01° north gives y = 10.
            double x = (coordinate.lontitude - origin.lontitude) * unitsPerDegree * LontitudeFactor;
            double y = (coordinate.latitude - origin.latitude) * unitsPerDegree;
            return new Vector3((float)x, (float)y, 0);
        }

        /// <summary>
        /// 世界坐标 → 经纬度
        /// </summary>
        private Coordinate ConvertWorldToCoordinate(Vector3 position)
        {
            double latitude = origin.latitude + position.y / unitsPerDegree;
            double lontitude = origin.lontitude + position.x / (unitsPerDegree * LontitudeFactor);
            return new Coordinate(latitude, lontitude);
        }

        /// <summary>
        /// 屏幕坐标 → 经纬度
        /// </summary>
        public Coordinate ConvertScreenToCoordinate(Vector3 screenPosition)
        {
            return ConvertWorldToCoordinate(Camera.main.ScreenToWorldPoint(screenPosition));
        }

        /// <summary>
        /// 经纬度 → 屏幕坐标
        /// </summary>
        public Vector2 ConvertCoordinateToScreen(Coordinate coordinate)
        {
            // The Vector3 result is narrowed to a Vector2, which drops depth.
            return Camera.main.WorldToScreenPoint(ConvertCoordinateToWorld(coordinate));
        }
    }
}
