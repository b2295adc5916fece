/*
 * Places and scales an Earth and a Sun around this object from their orbital positions at the
 * moment Start runs, using PlanetTransform for positions and rotations. Kilometre values are
 * turned into scene units by KmToGrid and a per-body scale factor. Start sets scales, positions
 * and rotations once from a single UTC time, so the layout does not move afterwards. Only the
 * shader's sun direction is refreshed every frame.
 */
using System;
using UnityEngine;

public class EarthMoonSun : MonoBehaviour
{
    public Transform SunTrans;
    public Transform EarthTrans;

    private DateTime utcNow;
    // 地月距离
    public float RealDis_Earth_moon_km = 384400f;
    public float Real_Earth_R_km = 12741.56f;

    // 日地距离
    public float RealDis_Sun_earth_km = 1.4959787e8f;
    // 日月距离
    public float RealDis_Sun_moon_km = 1.5053e8f;
    public float Real_Sun_R_km = 1384376f;

    private float KmToGrid = 0.040908832f;
    
    // 太阳缩放
    private float scaleValueSun = 0.0008f;
    // 地球缩放
    private float scaleValueEarth = 0.32f;//就是距离

    private float NowTimestamp => PlanetTransform.CalcTime(utcNow);

    /// <summary>
    /// Worked: the Earth–Moon distance is 384400 × 0.040908832 × 0.32 ≈ 5032 units, before the ×350
    /// in setEarthTransform.
    /// </summary>
    private float DisEarthMoon => RealDis_Earth_moon_km * KmToGrid * scaleValueEarth;

    private float DisSunEarth => RealDis_Sun_earth_km * KmToGrid * scaleValueSun;

    /// <summary>
    /// With the defaults, 12741.56 × 0.040908832 × 0.32 × 25 ≈ 4170.
    /// </summary>
    private float EarthScale => Real_Earth_R_km * KmToGrid * scaleValueEarth * 100 / 4;

    private float SunScale => Real_Sun_R_km * KmToGrid * scaleValueSun * 4 * 100 / 3.2f;

    // 立即求的月亮围绕地球转动的位置
    private Vector3 PosMoonAtEarth => PlanetTransform.GetPosition(NowTimestamp, (int)EarthMarker.Marker) * DisEarthMoon;
    // 立即求的地球围绕太阳转动的位置
    private Vector3 PosEarthAtSun => PlanetTransform.GetPosition(NowTimestamp, (int)PlanetMarker.Earth) * DisSunEarth;

    private void setEarthScale()
    {
        EarthTrans.localScale = new Vector3(EarthScale, EarthScale, EarthScale);
    }

    private void setSunScale()
    {
        //地球与月亮围绕坐标（0,0,0）
        SunTrans.localScale = new Vector3(SunScale, SunScale, SunScale);
    }

    private void setEarthTransform()
    {
        Vector3 pos = PosMoonAtEarth;
        // The Earth goes on the opposite side of the origin from the Moon's orbital offset, pushed
        // 350 times further out.
        Vector3 pos2 = Vector3.zero - pos;
        EarthTrans.localPosition = pos2 * 350;
    }

    //设置太阳的位置
    private void setSunTransform()
    {
        Vector3 posEarth = PosEarthAtSun;
        Vector3 posMoon = PosMoonAtEarth;
        // Moon-around-Earth plus Earth-around-Sun gives the Moon's offset from the Sun, and
        // negating it puts the Sun on the other side of the origin.
        Vector3 posAdd = posMoon + posEarth;

        //太阳要与地0,0,0球相反方向(原点时0,0,0,是和地球与月亮的公共中心)
        Vector3 posDes = Vector3.zero - posAdd;
        SunTrans.localPosition = posDes * 1.1f;
    }

    private void setEarthRotation()
    {
        Quaternion q = PlanetTransform.GetRotation(NowTimestamp, (int)PlanetMarker.Earth, Vector3.up);
        EarthTrans.localRotation = q;
    }

    private void setRelativeMoonRotation()
    {
        Quaternion q = PlanetTransform.GetRotation(NowTimestamp, (int)EarthMarker.Marker, Vector3.up);
        // The inverse of the Moon's orbital rotation is applied to this object itself, not to the
        // Earth or Sun.
        transform.localRotation = Quaternion.Inverse(q);
    }

    private void calcEarthShadow()
    {
        Material _material = EarthTrans.gameObject.GetComponent<Renderer>().material;

        // The vector from Sun to Earth in world space, not normalized; Update repeats this so it
        // follows any later movement of either transform.
        _material.SetVector("_SunLightDir", EarthTrans.position - SunTrans.position);
    }

    void Start()
    {
        utcNow = System.DateTime.UtcNow;
        setEarthScale();
        setSunScale();

        setEarthTransform();
        setSunTransform();
        setEarthRotation();
        setRelativeMoonRotation();
        calcEarthShadow();
    }

    void Update()
    {
        calcEarthShadow();
    }
}
