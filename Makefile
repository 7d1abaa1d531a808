# Builds the stand-ins in stubs/, the program and its tests into build/, and runs the tests.
BUILD = build
XBUILD = xbuild /nologo /verbosity:minimal /p:Configuration=Release

all: stubs program tests

stubs: $(BUILD)/libuser32.so $(BUILD)/windir/ehome/ehshell.exe

$(BUILD)/libuser32.so: stubs/win32/win32.c
	mkdir -p $(BUILD)
	gcc -shared -fPIC -O2 -Wall -o $@ $< -lX11 -lpthread
	for lib in shell32 winmm kernel32; do ln -sf libuser32.so $(BUILD)/lib$$lib.so; done

$(BUILD)/windir/ehome/ehshell.exe: stubs/mce/ehshell.c
	mkdir -p $(dir $@)
	gcc -O2 -Wall -o $@ $<

program:
	$(XBUILD) src/ControlRemote.csproj

tests: program
	$(XBUILD) tests/ControlRemote.Tests.csproj

# The tests run under a virtual X display with the stand-ins, as the program does.
test: all
	mkdir -p $(BUILD)/home
	cd $(BUILD) && HOME=$(CURDIR)/$(BUILD)/home LD_LIBRARY_PATH=. MONO_IOMAP=all CR_TRACE=$(CURDIR)/$(BUILD)/test-trace.log \
		MONO_EVENTLOG_TYPE=local:$(CURDIR)/$(BUILD)/eventlog xvfb-run -a -s "-screen 0 1024x768x24" nunit-console -nologo -noshadow ControlRemote.Tests.dll

.PHONY: all stubs program tests test
