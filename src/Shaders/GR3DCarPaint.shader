// Blank placeholder for the car paint shader (the art is not part of the scripts).
Shader "Custom/GR3DCarPaint"
{
    SubShader
    {
        Pass { }
    }
}
