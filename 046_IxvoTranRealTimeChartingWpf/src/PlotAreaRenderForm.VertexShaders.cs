/*
 * Builds the Direct3D 11 vertex shaders for this form and stores them by index in m_vertexShaders.
 * Each shader starts as precompiled bytecode read from the project's resources, is turned into a
 * device-side VertexShader through _device, and its bytecode wrapper is then disposed. The shader
 * in slot 90 is made first, together with the only input layout built here: a 32-byte vertex of a
 * float4 position followed by a float4 color. When CompactMode is set nothing more is loaded.
 * Otherwise ninety more shaders fill slots 0 to 89, and each resource ChannelLinesVSn lands in
 * slot n minus 10.
 */
using SharpDX.Direct3D11;
using SharpDX;
using SharpDX.D3DCompiler;
using SharpDX.DXGI;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Media.Media3D;

namespace IxvoTran.RealTimeCharting.Wpf
{
    public partial class PlotAreaRenderForm : Form
    {
        # region Vertex Shader Array Creation
        /// <summary>
        /// Fills m_vertexShaders from embedded shader bytecode. _device must already be a working
        /// device. m_vertexShaders must have at least 91 elements, because slot 90 is written on
        /// every call; a shorter array throws IndexOutOfRangeException before any shader is stored.
        /// Each slot is set by plain assignment, and this method neither reads nor releases
        /// whatever was stored there before.
        /// </summary>
        private void CreateVertexShadersArray()
        {
            // Vertex Shader basic
            var chVSByteCode = new ShaderBytecode(Properties.Resources.ChannelLinesVS100);   
            // Slot 90 takes the shader from ChannelLinesVS100, which follows the same
            // suffix-minus-10 rule as every other slot (100 - 10 = 90). It is created before the
            // CompactMode check, so compact and full modes both end up with it.
            m_vertexShaders[90] = new VertexShader(_device, chVSByteCode);
            // The input layout is validated against the input signature taken from this same
            // bytecode, so it has to be built before the bytecode is disposed below. Both elements
            // read from input slot 0. POSITION sits at byte offset 0 and COLOR at offset 16, and
            // each is R32G32B32A32_Float: four 4-byte floats, or 16 bytes. One vertex therefore
            // spans 32 bytes. No layout is built here for slots 0 to 89.
            _basicVertexInputLayout = new InputLayout(_device, ShaderSignature.GetInputSignature(chVSByteCode),
                new[]
                    {
                        new InputElement("POSITION", 0, Format.R32G32B32A32_Float, 0, 0),
                        new InputElement("COLOR", 0, Format.R32G32B32A32_Float, 16, 0)
                    });
            // The dispose comes only after both the VertexShader and the InputLayout have been
            // made from this blob. The device objects do not need the bytecode once they are
            // created, so freeing it here releases the native buffer without affecting them.
            chVSByteCode.Dispose();

            // In compact mode the method stops with only slot 90 and _basicVertexInputLayout set.
            // Slots 0 to 89 are left exactly as they were before the call, so anything that reads
            // them cannot count on this method having filled them.
            if (CompactMode)
                return;

            // Vertex Shader VS10
            var lineVSBytecode10 = new ShaderBytecode(Properties.Resources.ChannelLinesVS10);
            // Each block from here on takes three steps: wrap the resource bytes, create the
            // shader in slot n - 10 for resource ChannelLinesVSn, then dispose the wrapper.
            // ChannelLinesVS10 goes to slot 0, the lowest index this method writes.
            m_vertexShaders[0] = new VertexShader(_device, lineVSBytecode10);
            // Each wrapper is freed as soon as its shader exists, so only one bytecode blob from
            // this series is held at a time rather than all ninety.
            lineVSBytecode10.Dispose();

            // Vertex Shader VS11
            var lineVSBytecode11 = new ShaderBytecode(Properties.Resources.ChannelLinesVS11);
            // ChannelLinesVS11 maps to slot 1 (11 - 10).
            m_vertexShaders[1] = new VertexShader(_device, lineVSBytecode11);
            lineVSBytecode11.Dispose();

            // Vertex Shader VS12
            var lineVSBytecode12 = new ShaderBytecode(Properties.Resources.ChannelLinesVS12);
            // The slot is tied to the number in the resource name, not to the variable name. A
            // block edited in only one of its two places would put a shader in the wrong slot and
            // overwrite another one.
            m_vertexShaders[2] = new VertexShader(_device, lineVSBytecode12);
            lineVSBytecode12.Dispose();

            // Vertex Shader VS13
            var lineVSBytecode13 = new ShaderBytecode(Properties.Resources.ChannelLinesVS13);
            m_vertexShaders[3] = new VertexShader(_device, lineVSBytecode13);
            lineVSBytecode13.Dispose();

            // Vertex Shader VS14
            var lineVSBytecode14 = new ShaderBytecode(Properties.Resources.ChannelLinesVS14);
            // None of these blocks reads another slot, so they are independent of one another.
            // Because they run in ascending order, a failure partway through leaves a filled run
            // of slots starting at 0.
            m_vertexShaders[4] = new VertexShader(_device, lineVSBytecode14);
            lineVSBytecode14.Dispose();

            // Vertex Shader VS15
            var lineVSBytecode15 = new ShaderBytecode(Properties.Resources.ChannelLinesVS15);
            m_vertexShaders[5] = new VertexShader(_device, lineVSBytecode15);
            lineVSBytecode15.Dispose();

            // Vertex Shader VS16
            var lineVSBytecode16 = new ShaderBytecode(Properties.Resources.ChannelLinesVS16);
            m_vertexShaders[6] = new VertexShader(_device, lineVSBytecode16);
            lineVSBytecode16.Dispose();

            // Vertex Shader VS17
            var lineVSBytecode17 = new ShaderBytecode(Properties.Resources.ChannelLinesVS17);
            m_vertexShaders[7] = new VertexShader(_device, lineVSBytecode17);
            lineVSBytecode17.Dispose();

            // Vertex Shader VS18
            var lineVSBytecode18 = new ShaderBytecode(Properties.Resources.ChannelLinesVS18);
            m_vertexShaders[8] = new VertexShader(_device, lineVSBytecode18);
            lineVSBytecode18.Dispose();

            // Vertex Shader VS19
            var lineVSBytecode19 = new ShaderBytecode(Properties.Resources.ChannelLinesVS19);
            m_vertexShaders[9] = new VertexShader(_device, lineVSBytecode19);
            lineVSBytecode19.Dispose();

            // Vertex Shader VS20
            var lineVSBytecode20 = new ShaderBytecode(Properties.Resources.ChannelLinesVS20);
            // ChannelLinesVS20 is the first block that writes a two-digit slot, slot 10.
            m_vertexShaders[10] = new VertexShader(_device, lineVSBytecode20);
            lineVSBytecode20.Dispose();

            // Vertex Shader VS21
            var lineVSBytecode21 = new ShaderBytecode(Properties.Resources.ChannelLinesVS21);
            m_vertexShaders[11] = new VertexShader(_device, lineVSBytecode21);
            lineVSBytecode21.Dispose();

            // Vertex Shader VS22
            var lineVSBytecode22 = new ShaderBytecode(Properties.Resources.ChannelLinesVS22);
            m_vertexShaders[12] = new VertexShader(_device, lineVSBytecode22);
            lineVSBytecode22.Dispose();

            // Vertex Shader VS23
            var lineVSBytecode23 = new ShaderBytecode(Properties.Resources.ChannelLinesVS23);
            m_vertexShaders[13] = new VertexShader(_device, lineVSBytecode23);
            lineVSBytecode23.Dispose();

            // Vertex Shader VS24
            var lineVSBytecode24 = new ShaderBytecode(Properties.Resources.ChannelLinesVS24);
            m_vertexShaders[14] = new VertexShader(_device, lineVSBytecode24);
            lineVSBytecode24.Dispose();

            // Vertex Shader VS25
            var lineVSBytecode25 = new ShaderBytecode(Properties.Resources.ChannelLinesVS25);
            // ChannelLinesVS25 maps to slot 15 (25 - 10).
            m_vertexShaders[15] = new VertexShader(_device, lineVSBytecode25);
            lineVSBytecode25.Dispose();

            // Vertex Shader VS26
            var lineVSBytecode26 = new ShaderBytecode(Properties.Resources.ChannelLinesVS26);
            m_vertexShaders[16] = new VertexShader(_device, lineVSBytecode26);
            lineVSBytecode26.Dispose();

            // Vertex Shader VS27
            var lineVSBytecode27 = new ShaderBytecode(Properties.Resources.ChannelLinesVS27);
            m_vertexShaders[17] = new VertexShader(_device, lineVSBytecode27);
            lineVSBytecode27.Dispose();

            // Vertex Shader VS28
            var lineVSBytecode28 = new ShaderBytecode(Properties.Resources.ChannelLinesVS28);
            m_vertexShaders[18] = new VertexShader(_device, lineVSBytecode28);
            lineVSBytecode28.Dispose();

            // Vertex Shader VS29
            var lineVSBytecode29 = new ShaderBytecode(Properties.Resources.ChannelLinesVS29);
            m_vertexShaders[19] = new VertexShader(_device, lineVSBytecode29);
            lineVSBytecode29.Dispose();

            // Vertex Shader VS30
            var lineVSBytecode30 = new ShaderBytecode(Properties.Resources.ChannelLinesVS30);
            // ChannelLinesVS30 maps to slot 20. This is the twenty-first shader of the series,
            // counting from slot 0.
            m_vertexShaders[20] = new VertexShader(_device, lineVSBytecode30);
            lineVSBytecode30.Dispose();

            // Vertex Shader VS31
            var lineVSBytecode31 = new ShaderBytecode(Properties.Resources.ChannelLinesVS31);
            m_vertexShaders[21] = new VertexShader(_device, lineVSBytecode31);
            lineVSBytecode31.Dispose();

            // Vertex Shader VS32
            var lineVSBytecode32 = new ShaderBytecode(Properties.Resources.ChannelLinesVS32);
            m_vertexShaders[22] = new VertexShader(_device, lineVSBytecode32);
            lineVSBytecode32.Dispose();

            // Vertex Shader VS33
            var lineVSBytecode33 = new ShaderBytecode(Properties.Resources.ChannelLinesVS33);
            m_vertexShaders[23] = new VertexShader(_device, lineVSBytecode33);
            lineVSBytecode33.Dispose();

            // Vertex Shader VS34
            var lineVSBytecode34 = new ShaderBytecode(Properties.Resources.ChannelLinesVS34);
            m_vertexShaders[24] = new VertexShader(_device, lineVSBytecode34);
            lineVSBytecode34.Dispose();

            // Vertex Shader VS35
            var lineVSBytecode35 = new ShaderBytecode(Properties.Resources.ChannelLinesVS35);
            // Each block declares its own local, used only in its three lines. Reusing one name
            // would not compile, because C# forbids declaring the same local twice in one scope.
            m_vertexShaders[25] = new VertexShader(_device, lineVSBytecode35);
            lineVSBytecode35.Dispose();

            // Vertex Shader VS36
            var lineVSBytecode36 = new ShaderBytecode(Properties.Resources.ChannelLinesVS36);
            m_vertexShaders[26] = new VertexShader(_device, lineVSBytecode36);
            lineVSBytecode36.Dispose();

            // Vertex Shader VS37
            var lineVSBytecode37 = new ShaderBytecode(Properties.Resources.ChannelLinesVS37);
            m_vertexShaders[27] = new VertexShader(_device, lineVSBytecode37);
            lineVSBytecode37.Dispose();

            // Vertex Shader VS38
            var lineVSBytecode38 = new ShaderBytecode(Properties.Resources.ChannelLinesVS38);
            m_vertexShaders[28] = new VertexShader(_device, lineVSBytecode38);
            lineVSBytecode38.Dispose();

            // Vertex Shader VS39
            var lineVSBytecode39 = new ShaderBytecode(Properties.Resources.ChannelLinesVS39);
            m_vertexShaders[29] = new VertexShader(_device, lineVSBytecode39);
            lineVSBytecode39.Dispose();

            // Vertex Shader VS40
            var lineVSBytecode40 = new ShaderBytecode(Properties.Resources.ChannelLinesVS40);
            // ChannelLinesVS40 maps to slot 30.
            m_vertexShaders[30] = new VertexShader(_device, lineVSBytecode40);
            lineVSBytecode40.Dispose();

            // Vertex Shader VS41
            var lineVSBytecode41 = new ShaderBytecode(Properties.Resources.ChannelLinesVS41);
            m_vertexShaders[31] = new VertexShader(_device, lineVSBytecode41);
            lineVSBytecode41.Dispose();

            // Vertex Shader VS42
            var lineVSBytecode42 = new ShaderBytecode(Properties.Resources.ChannelLinesVS42);
            m_vertexShaders[32] = new VertexShader(_device, lineVSBytecode42);
            lineVSBytecode42.Dispose();

            // Vertex Shader VS43
            var lineVSBytecode43 = new ShaderBytecode(Properties.Resources.ChannelLinesVS43);
            m_vertexShaders[33] = new VertexShader(_device, lineVSBytecode43);
            lineVSBytecode43.Dispose();

            // Vertex Shader VS44
            var lineVSBytecode44 = new ShaderBytecode(Properties.Resources.ChannelLinesVS44);
            m_vertexShaders[34] = new VertexShader(_device, lineVSBytecode44);
            lineVSBytecode44.Dispose();

            // Vertex Shader VS45
            var lineVSBytecode45 = new ShaderBytecode(Properties.Resources.ChannelLinesVS45);
            // Suppose reading or creating ChannelLinesVS45 throws. Slots 0 to 34 and slot 90 are
            // already set, slot 35 and every slot after it keep their earlier contents, and the
            // exception leaves the method.
            m_vertexShaders[35] = new VertexShader(_device, lineVSBytecode45);
            lineVSBytecode45.Dispose();

            // Vertex Shader VS46
            var lineVSBytecode46 = new ShaderBytecode(Properties.Resources.ChannelLinesVS46);
            m_vertexShaders[36] = new VertexShader(_device, lineVSBytecode46);
            lineVSBytecode46.Dispose();

            // Vertex Shader VS47
            var lineVSBytecode47 = new ShaderBytecode(Properties.Resources.ChannelLinesVS47);
            m_vertexShaders[37] = new VertexShader(_device, lineVSBytecode47);
            lineVSBytecode47.Dispose();

            // Vertex Shader VS48
            var lineVSBytecode48 = new ShaderBytecode(Properties.Resources.ChannelLinesVS48);
            m_vertexShaders[38] = new VertexShader(_device, lineVSBytecode48);
            lineVSBytecode48.Dispose();

            // Vertex Shader VS49
            var lineVSBytecode49 = new ShaderBytecode(Properties.Resources.ChannelLinesVS49);
            m_vertexShaders[39] = new VertexShader(_device, lineVSBytecode49);
            lineVSBytecode49.Dispose();

            // Vertex Shader VS50
            var lineVSBytecode50 = new ShaderBytecode(Properties.Resources.ChannelLinesVS50);
            // ChannelLinesVS50 maps to slot 40, so slots 0 to 40 are now filled in full mode.
            m_vertexShaders[40] = new VertexShader(_device, lineVSBytecode50);
            lineVSBytecode50.Dispose();

            // Vertex Shader VS51
            var lineVSBytecode51 = new ShaderBytecode(Properties.Resources.ChannelLinesVS51);
            m_vertexShaders[41] = new VertexShader(_device, lineVSBytecode51);
            lineVSBytecode51.Dispose();

            // Vertex Shader VS52
            var lineVSBytecode52 = new ShaderBytecode(Properties.Resources.ChannelLinesVS52);
            m_vertexShaders[42] = new VertexShader(_device, lineVSBytecode52);
            lineVSBytecode52.Dispose();

            // Vertex Shader VS53
            var lineVSBytecode53 = new ShaderBytecode(Properties.Resources.ChannelLinesVS53);
            m_vertexShaders[43] = new VertexShader(_device, lineVSBytecode53);
            lineVSBytecode53.Dispose();

            // Vertex Shader VS54
            var lineVSBytecode54 = new ShaderBytecode(Properties.Resources.ChannelLinesVS54);
            m_vertexShaders[44] = new VertexShader(_device, lineVSBytecode54);
            lineVSBytecode54.Dispose();

            // Vertex Shader VS55
            var lineVSBytecode55 = new ShaderBytecode(Properties.Resources.ChannelLinesVS55);
            // Every VertexShader created here stays alive in the array after its bytecode is gone.
            // In full mode, 91 device shader objects exist together once the method finishes.
            m_vertexShaders[45] = new VertexShader(_device, lineVSBytecode55);
            lineVSBytecode55.Dispose();

            // Vertex Shader VS56
            var lineVSBytecode56 = new ShaderBytecode(Properties.Resources.ChannelLinesVS56);
            m_vertexShaders[46] = new VertexShader(_device, lineVSBytecode56);
            lineVSBytecode56.Dispose();

            // Vertex Shader VS57
            var lineVSBytecode57 = new ShaderBytecode(Properties.Resources.ChannelLinesVS57);
            m_vertexShaders[47] = new VertexShader(_device, lineVSBytecode57);
            lineVSBytecode57.Dispose();

            // Vertex Shader VS58
            var lineVSBytecode58 = new ShaderBytecode(Properties.Resources.ChannelLinesVS58);
            m_vertexShaders[48] = new VertexShader(_device, lineVSBytecode58);
            lineVSBytecode58.Dispose();

            // Vertex Shader VS59
            var lineVSBytecode59 = new ShaderBytecode(Properties.Resources.ChannelLinesVS59);
            m_vertexShaders[49] = new VertexShader(_device, lineVSBytecode59);
            lineVSBytecode59.Dispose();

            // Vertex Shader VS60
            var lineVSBytecode60 = new ShaderBytecode(Properties.Resources.ChannelLinesVS60);
            // ChannelLinesVS60 maps to slot 50 (60 - 10).
            m_vertexShaders[50] = new VertexShader(_device, lineVSBytecode60);
            lineVSBytecode60.Dispose();

            // Vertex Shader VS61
            var lineVSBytecode61 = new ShaderBytecode(Properties.Resources.ChannelLinesVS61);
            m_vertexShaders[51] = new VertexShader(_device, lineVSBytecode61);
            lineVSBytecode61.Dispose();

            // Vertex Shader VS62
            var lineVSBytecode62 = new ShaderBytecode(Properties.Resources.ChannelLinesVS62);
            m_vertexShaders[52] = new VertexShader(_device, lineVSBytecode62);
            lineVSBytecode62.Dispose();

            // Vertex Shader VS63
            var lineVSBytecode63 = new ShaderBytecode(Properties.Resources.ChannelLinesVS63);
            m_vertexShaders[53] = new VertexShader(_device, lineVSBytecode63);
            lineVSBytecode63.Dispose();

            // Vertex Shader VS64
            var lineVSBytecode64 = new ShaderBytecode(Properties.Resources.ChannelLinesVS64);
            m_vertexShaders[54] = new VertexShader(_device, lineVSBytecode64);
            lineVSBytecode64.Dispose();

            // Vertex Shader VS65
            var lineVSBytecode65 = new ShaderBytecode(Properties.Resources.ChannelLinesVS65);
            // ChannelLinesVS65 maps to slot 55.
            m_vertexShaders[55] = new VertexShader(_device, lineVSBytecode65);
            lineVSBytecode65.Dispose();

            // Vertex Shader VS66
            var lineVSBytecode66 = new ShaderBytecode(Properties.Resources.ChannelLinesVS66);
            m_vertexShaders[56] = new VertexShader(_device, lineVSBytecode66);
            lineVSBytecode66.Dispose();

            // Vertex Shader VS67
            var lineVSBytecode67 = new ShaderBytecode(Properties.Resources.ChannelLinesVS67);
            m_vertexShaders[57] = new VertexShader(_device, lineVSBytecode67);
            lineVSBytecode67.Dispose();

            // Vertex Shader VS68
            var lineVSBytecode68 = new ShaderBytecode(Properties.Resources.ChannelLinesVS68);
            m_vertexShaders[58] = new VertexShader(_device, lineVSBytecode68);
            lineVSBytecode68.Dispose();

            // Vertex Shader VS69
            var lineVSBytecode69 = new ShaderBytecode(Properties.Resources.ChannelLinesVS69);
            m_vertexShaders[59] = new VertexShader(_device, lineVSBytecode69);
            lineVSBytecode69.Dispose();

            // Vertex Shader VS70
            var lineVSBytecode70 = new ShaderBytecode(Properties.Resources.ChannelLinesVS70);
            // ChannelLinesVS70 maps to slot 60. Thirty slots of this series remain after it.
            m_vertexShaders[60] = new VertexShader(_device, lineVSBytecode70);
            lineVSBytecode70.Dispose();

            // Vertex Shader VS71
            var lineVSBytecode71 = new ShaderBytecode(Properties.Resources.ChannelLinesVS71);
            m_vertexShaders[61] = new VertexShader(_device, lineVSBytecode71);
            lineVSBytecode71.Dispose();

            // Vertex Shader VS72
            var lineVSBytecode72 = new ShaderBytecode(Properties.Resources.ChannelLinesVS72);
            m_vertexShaders[62] = new VertexShader(_device, lineVSBytecode72);
            lineVSBytecode72.Dispose();

            // Vertex Shader VS73
            var lineVSBytecode73 = new ShaderBytecode(Properties.Resources.ChannelLinesVS73);
            m_vertexShaders[63] = new VertexShader(_device, lineVSBytecode73);
            lineVSBytecode73.Dispose();

            // Vertex Shader VS74
            var lineVSBytecode74 = new ShaderBytecode(Properties.Resources.ChannelLinesVS74);
            m_vertexShaders[64] = new VertexShader(_device, lineVSBytecode74);
            lineVSBytecode74.Dispose();

            // Vertex Shader VS75
            var lineVSBytecode75 = new ShaderBytecode(Properties.Resources.ChannelLinesVS75);
            // ChannelLinesVS75 maps to slot 65.
            m_vertexShaders[65] = new VertexShader(_device, lineVSBytecode75);
            lineVSBytecode75.Dispose();

            // Vertex Shader VS76
            var lineVSBytecode76 = new ShaderBytecode(Properties.Resources.ChannelLinesVS76);
            m_vertexShaders[66] = new VertexShader(_device, lineVSBytecode76);
            lineVSBytecode76.Dispose();

            // Vertex Shader VS77
            var lineVSBytecode77 = new ShaderBytecode(Properties.Resources.ChannelLinesVS77);
            m_vertexShaders[67] = new VertexShader(_device, lineVSBytecode77);
            lineVSBytecode77.Dispose();

            // Vertex Shader VS78
            var lineVSBytecode78 = new ShaderBytecode(Properties.Resources.ChannelLinesVS78);
            m_vertexShaders[68] = new VertexShader(_device, lineVSBytecode78);
            lineVSBytecode78.Dispose();

            // Vertex Shader VS79
            var lineVSBytecode79 = new ShaderBytecode(Properties.Resources.ChannelLinesVS79);
            m_vertexShaders[69] = new VertexShader(_device, lineVSBytecode79);
            lineVSBytecode79.Dispose();

            // Vertex Shader VS80
            var lineVSBytecode80 = new ShaderBytecode(Properties.Resources.ChannelLinesVS80);
            // ChannelLinesVS80 maps to slot 70.
            m_vertexShaders[70] = new VertexShader(_device, lineVSBytecode80);
            lineVSBytecode80.Dispose();

            // Vertex Shader VS81
            var lineVSBytecode81 = new ShaderBytecode(Properties.Resources.ChannelLinesVS81);
            m_vertexShaders[71] = new VertexShader(_device, lineVSBytecode81);
            lineVSBytecode81.Dispose();

            // Vertex Shader VS82
            var lineVSBytecode82 = new ShaderBytecode(Properties.Resources.ChannelLinesVS82);
            m_vertexShaders[72] = new VertexShader(_device, lineVSBytecode82);
            lineVSBytecode82.Dispose();

            // Vertex Shader VS83
            var lineVSBytecode83 = new ShaderBytecode(Properties.Resources.ChannelLinesVS83);
            m_vertexShaders[73] = new VertexShader(_device, lineVSBytecode83);
            lineVSBytecode83.Dispose();

            // Vertex Shader VS84
            var lineVSBytecode84 = new ShaderBytecode(Properties.Resources.ChannelLinesVS84);
            m_vertexShaders[74] = new VertexShader(_device, lineVSBytecode84);
            lineVSBytecode84.Dispose();

            // Vertex Shader VS85
            var lineVSBytecode85 = new ShaderBytecode(Properties.Resources.ChannelLinesVS85);
            // ChannelLinesVS85 maps to slot 75.
            m_vertexShaders[75] = new VertexShader(_device, lineVSBytecode85);
            lineVSBytecode85.Dispose();

            // Vertex Shader VS86
            var lineVSBytecode86 = new ShaderBytecode(Properties.Resources.ChannelLinesVS86);
            m_vertexShaders[76] = new VertexShader(_device, lineVSBytecode86);
            lineVSBytecode86.Dispose();

            // Vertex Shader VS87
            var lineVSBytecode87 = new ShaderBytecode(Properties.Resources.ChannelLinesVS87);
            m_vertexShaders[77] = new VertexShader(_device, lineVSBytecode87);
            lineVSBytecode87.Dispose();

            // Vertex Shader VS88
            var lineVSBytecode88 = new ShaderBytecode(Properties.Resources.ChannelLinesVS88);
            m_vertexShaders[78] = new VertexShader(_device, lineVSBytecode88);
            lineVSBytecode88.Dispose();

            // Vertex Shader VS89
            var lineVSBytecode89 = new ShaderBytecode(Properties.Resources.ChannelLinesVS89);
            m_vertexShaders[79] = new VertexShader(_device, lineVSBytecode89);
            lineVSBytecode89.Dispose();

            // Vertex Shader VS90
            var lineVSBytecode90 = new ShaderBytecode(Properties.Resources.ChannelLinesVS90);
            // ChannelLinesVS90 lands in slot 80, not slot 90. Slot 90 holds the ChannelLinesVS100
            // shader created at the top of the method, so the two numbers must not be confused
            // when looking up a shader.
            m_vertexShaders[80] = new VertexShader(_device, lineVSBytecode90);
            lineVSBytecode90.Dispose();

            // Vertex Shader VS91
            var lineVSBytecode91 = new ShaderBytecode(Properties.Resources.ChannelLinesVS91);
            m_vertexShaders[81] = new VertexShader(_device, lineVSBytecode91);
            lineVSBytecode91.Dispose();

            // Vertex Shader VS92
            var lineVSBytecode92 = new ShaderBytecode(Properties.Resources.ChannelLinesVS92);
            m_vertexShaders[82] = new VertexShader(_device, lineVSBytecode92);
            lineVSBytecode92.Dispose();

            // Vertex Shader VS93
            var lineVSBytecode93 = new ShaderBytecode(Properties.Resources.ChannelLinesVS93);
            m_vertexShaders[83] = new VertexShader(_device, lineVSBytecode93);
            lineVSBytecode93.Dispose();

            // Vertex Shader VS94
            var lineVSBytecode94 = new ShaderBytecode(Properties.Resources.ChannelLinesVS94);
            m_vertexShaders[84] = new VertexShader(_device, lineVSBytecode94);
            lineVSBytecode94.Dispose();

            // Vertex Shader VS95
            var lineVSBytecode95 = new ShaderBytecode(Properties.Resources.ChannelLinesVS95);
            // ChannelLinesVS95 maps to slot 85.
            m_vertexShaders[85] = new VertexShader(_device, lineVSBytecode95);
            lineVSBytecode95.Dispose();

            // Vertex Shader VS96
            var lineVSBytecode96 = new ShaderBytecode(Properties.Resources.ChannelLinesVS96);
            m_vertexShaders[86] = new VertexShader(_device, lineVSBytecode96);
            lineVSBytecode96.Dispose();

            // Vertex Shader VS97
            var lineVSBytecode97 = new ShaderBytecode(Properties.Resources.ChannelLinesVS97);
            m_vertexShaders[87] = new VertexShader(_device, lineVSBytecode97);
            lineVSBytecode97.Dispose();

            // Vertex Shader VS98
            var lineVSBytecode98 = new ShaderBytecode(Properties.Resources.ChannelLinesVS98);
            m_vertexShaders[88] = new VertexShader(_device, lineVSBytecode98);
            lineVSBytecode98.Dispose();

            // Vertex Shader VS99
            var lineVSBytecode99 = new ShaderBytecode(Properties.Resources.ChannelLinesVS99);
            // ChannelLinesVS99 maps to slot 89, the last index of the series. It leaves no gap
            // before slot 90, which was filled at the start.
            m_vertexShaders[89] = new VertexShader(_device, lineVSBytecode99);
            // After this dispose, full mode leaves slots 0 to 90 holding 91 shaders: ninety from
            // ChannelLinesVS10 to VS99 plus the basic one. No bytecode wrapper created by the
            // method is still held.
            lineVSBytecode99.Dispose(); 
        }
        #endregion Vertex Shader Array Creation
    }
}
