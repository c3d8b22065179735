#!/usr/bin/env python3
# Writes the blank placeholder art of ../Resources: one file for every path the scripts pass to
# Resources.Load (a 1x1 PNG for textures and sprites, a short silent WAV for clips, a one-line .mat).
# Run from anywhere: python3 example/make_resources.py
import os, struct, zlib, wave

ROOT = os.path.join(os.path.dirname(os.path.abspath(__file__)), "..", "Resources")

def png():
	def chunk(kind, data):
		return struct.pack(">I", len(data)) + kind + data + struct.pack(">I", zlib.crc32(kind + data) & 0xffffffff)
	raw = b"\x00\x00\x00\x00\x00"   # one row: filter 0, one transparent RGBA pixel
	return (b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", struct.pack(">IIBBBBB", 1, 1, 8, 6, 0, 0, 0))
		+ chunk(b"IDAT", zlib.compress(raw)) + chunk(b"IEND", b""))

paths = []
EJ = ["e", "j"]
# CS_GameManager: control-pane texture, BGM per game type, switch label
paths += ["Texture/btns_A_" + l + ".png" for l in EJ]
paths += ["snd/BGM/%s_%d.wav" % (n, t) for t in (0, 1) for n in ("ready", "go", "catch")]
paths += ["GUI/cpane/%s/bt_switch%d.png" % (l, t) for l in EJ for t in (0, 1)]
# CS_GUI_Title.SetEJ
paths += ["GUI/title/%s/%s.png" % (l, n) for l in EJ for n in
	("logoBase", "logoText", "touchscreen", "btt_challenge", "btt_practice", "btt_collection", "btt_howto", "btt_other")]
# CS_GUI_Display.SetEJ
paths += ["GUI/ctin/%s/%s.png" % (l, n) for l in EJ for n in
	("cutin_text_daily", "cutin_text_bonus", "cutin_text_reset", "cutin_text_gotall")]
paths += ["GUI/mes/%s/setPrize.png" % l for l in EJ]
paths += ["GUI/inst/%s/inst_%d.png" % (l, i) for l in EJ for i in range(5)]
# CS_OnScreenCatalog: SetEJ, the page's kind label (kinds 0..2) or hatena, catalog BGM
paths += ["GUI/catalog/%s/%s.png" % (l, n) for l in EJ for n in
	("bt_detail", "detail_tex_l", "detail_tex_r", "mes_gotprize", "mes_newprize", "mes_sizemax", "mes_sizemin")]
paths += ["GUI/catalog/kind/%s/%02d.png" % (l, k) for l in EJ for k in range(3)]
paths += ["GUI/catalog/kind/hatena.png", "snd/BGM/catalog.wav"]
# CS_ChangeTexture (via CS_Prize): vinyl material, normal map per kind, texture per prize row
paths += ["mtr_vinyl.mat"]
paths += ["Texture/normal/normal_%02d.png" % k for k in range(3)]
paths += ["Texture/Prize/prize_%d.png" % (k * 100 + i) for k in (1, 2, 3) for i in range(1, 5)]

for p in paths:
	f = os.path.join(ROOT, p)
	os.makedirs(os.path.dirname(f), exist_ok=True)
	if p.endswith(".png"):
		open(f, "wb").write(png())
	elif p.endswith(".wav"):
		w = wave.open(f, "wb")
		w.setnchannels(1); w.setsampwidth(2); w.setframerate(8000)
		w.writeframes(b"\x00\x00" * 80)   # 10 ms of silence
		w.close()
	else:
		open(f, "w").write("placeholder material " + os.path.basename(p)[:-4] + "\n")
print(len(paths), "files under", os.path.normpath(ROOT))
